/*
 * Tests a health bar: Space subtracts amount from the health, Healthbar sets the bar's fill and
 * tint, and Update makes a damage bar trail behind it. The trailing bar waits Delay seconds once
 * the two fills differ, then eases toward the new fill and snaps to it when close.
 */
using UnityEngine;
using UnityEngine.UI;

public class TesterHB : MonoBehaviour
{
    private int cur_health;
    public int max_health, amount;
    public float testFek;
    public Image health_bar, damage_bar;
    public Color fullColor, midColor, lowColor;

    float velo,val;

    public float smoothTime;
    public float Delay;
    float pDelay;
    bool canDamp;


    private void Start()
    {
        pDelay = Delay;

        cur_health = max_health;
        // Truncating cast: 31 * 0.25 = 7.75, so 7 is logged.
        int i = 31;
        float f = 0.25f;
        int r = (int)(i * f);

        Debug.Log(r);

        gameObject.AddComponent<Test_Attacked>();
    }
    private void Update()
    {
        float tem = damage_bar.fillAmount;

        if (damage_bar.fillAmount != health_bar.fillAmount)
        {
            if (!canDamp)
            {
                // pDelay is reset only after the bar catches up, so hits during the wait do not
                // restart it.
                pDelay -= Time.deltaTime;
                if (pDelay <= 0)
                {
                    canDamp = true;
                }
            }
        }
        if (canDamp)
        {
            // Closes a smoothTime share of the gap each frame: fill 1, val 0.6 and smoothTime 0.1
            // give 0.96.
            damage_bar.fillAmount = Mathf.Lerp(tem, val, smoothTime);
            if (damage_bar.fillAmount - health_bar.fillAmount < 0.001f)
            {
                damage_bar.fillAmount = health_bar.fillAmount;
                canDamp = false;
                pDelay = Delay;
            }   
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Damage();
        }

    }


    void Healthbar()
    {
        val = (cur_health * 1f) / max_health;
        health_bar.fillAmount = val;

        if (val >= .50f)
        {
            // val 0.75 gives y 0.5, a tint halfway between midColor and fullColor.
            float y = (val - .50f) / .50f;
            health_bar.GetComponent<Image>().color = Color.Lerp(midColor, fullColor, y);
        }
        else if (val < .80f && val >= .1f)
        {
            float y = (val - .1f) / .4f;
            health_bar.GetComponent<Image>().color = Color.Lerp(lowColor, midColor, y);
        }
        else if (val < .1f)
        {
            health_bar.GetComponent<Image>().color = lowColor;
        }

    }
    void Damage()
    {
        
        cur_health -= amount;

        if (cur_health > max_health)
        {
            cur_health = max_health;
        }
        Healthbar();
    }

}
