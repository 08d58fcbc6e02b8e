/*
 * Shows the current level number as up to three digit images. The tens and hundreds images are
 * hidden when the number has no such digits.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreV2 : MonoBehaviour {

    public GameObject digit1;
    public GameObject digit2;
    public GameObject digit3;

    public Image image1;
    public Image image2;
    public Image image3;

    public Sprite[] numbers;

    private int score;
    private int scoreDigitSingle;
    private int scoreDigitTen;
    private int scoreDigitHundreth;

    void Start () {
        UpdateText();
    }
	

	void Update () {

    }
    
    public void UpdateText()
    {
        score = AppSettings.Level;
        if(score < 100)
        {
            digit3.SetActive(false);
        }
        else
        {
            digit3.SetActive(true);
        }
        if (score < 10)
        {
            digit2.SetActive(false);
        }
        else
        {
            digit2.SetActive(true);
        }

        // Splits the number into digits. For 123: units 123 % 10 = 3, tens (120 / 10) % 10 = 2,
        // hundreds (123 - 20 - 3) / 100 = 1. For 7, the tens and hundreds are 0 and their images
        // are hidden.
        scoreDigitSingle = score % 10;

        scoreDigitTen = ((score - scoreDigitSingle) / 10) % 10;

        scoreDigitHundreth = (score - scoreDigitTen*10 - scoreDigitSingle) / 100;

        image1.sprite = numbers[scoreDigitSingle];
        image2.sprite = numbers[scoreDigitTen];
        image3.sprite = numbers[scoreDigitHundreth];
    }
}
