/*
 * Fades a UI Image out and then hides it. The colour set at Start is saved, so StartFade can
 * replay the fade from that colour at any time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut2 : MonoBehaviour
{
    public Image m_Image;
    public bool fade;
    public Color m_Color2;
    Color mColor;

    // Use this for initialization
    void Start()
    {
        m_Image = GetComponent<Image>();
        mColor = m_Color2;
        StartFade();
    }

    public void StartFade()
    {
        // Restores the colour saved in Start, so a repeated fade begins at the original alpha
        // rather than at the near-zero alpha the last fade left behind.
        m_Color2 = mColor;
        m_Image.enabled = true;
        fade = true;
    }
    void Update()
    {
        if (fade)
        {
            // Alpha drops by 1.5 per second, so a fade that starts at alpha 1 ends after about
            // two-thirds of a second.
            m_Color2.a -= Time.deltaTime * 1.5f;
            m_Image.color = m_Color2;
            if (m_Color2.a <= 0)
            {
                m_Image.enabled = false;
                fade = false;
            }
        }
    }
}
