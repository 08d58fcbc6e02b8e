/*
 * Stores four float values clamped into the range 0 to 1 and two integers copied unchanged. For
 * example, w1 = -0.3 is stored as 0 and h2 = 1.7 is stored as 1.
 */
using UnityEngine;

public class Setup {
	public float w1;
	public float w2;
	public float h1;
	public float h2;
	public int es;
	public int eb;

	public Setup(float w1, float w2, float h1, float h2, int es, int eb){
		this.w1 = w1;
		this.w2 = w2;
		this.h1 = h1;
		this.h2 = h2;
		this.es = es;
		this.eb = eb;
		if (w1 < 0) { this.w1 = 0; }
		if (w1 > 1) { this.w1 = 1; }
		if (w2 < 0) { this.w2 = 0; }
		if (w2 > 1) { this.w2 = 1; }
		if (h1 < 0) { this.h1 = 0; }
		if (h1 > 1) { this.h1 = 1; }
		if (h2 < 0) { this.h2 = 0; }
		if (h2 > 1) { this.h2 = 1; }
	}
}
