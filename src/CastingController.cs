/*
 * Shows a cast bar with a skill name. StartCasting sets the duration and shows the bar, and Update
 * grows the gauge with elapsed time until cur reaches max, then hides it. Reset hides it without
 * touching cur or max.
 */
using UnityEngine;
using UnityEngine.UI;

//RPGでよくあるキャストバー

public class CastingController : MonoBehaviour
{
    //詠唱スキル名
    public Text t;

    //表示する画像たち
    public GameObject background;
    public GameObject gauge;

    public bool on;
    public float max;
    public float cur;

    void Update()
    {
        //詠唱中の処理
        if (on)
        {
            //詠唱時間を計算し、ゲージを伸ばす
            cur += Time.deltaTime;

            RectTransform r;
            r = gauge.GetComponent<RectTransform>();
            // The gauge moves and stretches in proportion to progress. For example, max 2 and cur
            // 1 give an x of 318 and a width scale of 0.8.
            r.anchoredPosition = new Vector3(280f + 76f * (cur / max), r.anchoredPosition.y);
            gauge.transform.localScale = new Vector3(cur / max * 1.6f, 0.12f, 1f);

            //詠唱終了
            if (cur >= max)
            {
                EndCasting();
            }
        }
    }

    public void Reset()
    {
        t.gameObject.SetActive(false);
        background.SetActive(false);
        gauge.SetActive(false);
        on = false;
    }

    public void StartCasting(string skillName, float duration)
    {
        max = duration;
        cur = 0;
        t.text = skillName;

        t.gameObject.SetActive(true);
        background.SetActive(true);
        gauge.SetActive(true);
        on = true;
    }

    public void EndCasting()
    {
        t.gameObject.SetActive(false);
        background.SetActive(false);
        gauge.SetActive(false);
        on = false;
    }
}
