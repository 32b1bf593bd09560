/*
 * Shows collected over total hearts as white text that fades in and then out once. The counts are
 * read once at Start from the level controller. Update raises alpha until it reaches 1, then
 * lowers it. Once it drops under 0.01 the fading stops, and every later frame asks the UI camera
 * manager to hide the display.
 */
using UnityEngine;

/// <summary>
/// Shows how many hearts the player has, fades in and then fades out.
/// </summary>
[AddComponentMenu("Level/NumberOfHearts")]
public class NumberOfHearts : MonoBehaviour
{
    public SpriteText text;
    private int heartsTotal;
    private int heartsCollected;
    private Color textColour;
    private float alpha = 0.01f;
    private float speed = 0.7f;
    private bool changeAlpha = true;
    private bool increase = true;

    void Start()
    {
        textColour = new Color(1, 1, 1, alpha);
        heartsTotal = GameManager.Instance.levelController.totalNumOfHearts;
        heartsCollected = GameManager.Instance.levelController.numHeartsCollected;
        text.Text = heartsCollected.ToString() + "/" + heartsTotal.ToString();
        text.SetColor(textColour);
    }

    void Update()
    {
        if (changeAlpha)
        {
            if (increase)
            {
                // At 0.7 per second, going from 0.01 to 1 takes about 1.4 s, so the whole fade in
                // and out takes about 2.8 s.
                alpha += Time.smoothDeltaTime * speed;
            }
            else
            {
                alpha -= Time.smoothDeltaTime * speed;
            }

            if (alpha >= 1)
            {
                increase = false;
            }

            if (alpha < 0.01f)
            {
                changeAlpha = false;
            }
        
            textColour = new Color(1, 1, 1, alpha);
            text.SetColor(textColour);
        }
        else
        {
            UICameraManager.Instance.ShowHeartsCollected(false);    
        }
    }
}
