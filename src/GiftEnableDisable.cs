/*
 * Draws one day slot of the daily gift screen each time it is enabled. The stored "curreward"
 * index decides whether the slot is dimmed, marked claimed, or shows a claim button or timer. When
 * the reward is ready, the current day's slot registers itself with GiftManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftEnableDisable : MonoBehaviour
{
    public int dayno;

    public Image dayImage;

    public GameObject claimedbtn;

    public GameObject claimbtn;

    public GameObject timer;

    private void Start()
    {
    }

    public void OnEnable()
    {
        base.GetComponentInParent<GiftManager>().SetText();
        int currentReward = PlayerPrefs.GetInt("curreward");
        Color color = Color.white;
        color.a = (this.dayno != currentReward) ? 0.5f : 1f;
        this.dayImage.color = color;
        // Days before the current index count as claimed, e.g. with curreward 3, days 0 to 2 are.
        this.claimedbtn.SetActive(this.dayno < currentReward);
        if (this.dayno == currentReward && base.GetComponentInParent<GiftManager>().RewardReady)
        {
            this.claimbtn.SetActive(true);
            this.claimbtn.transform.position = this.claimedbtn.transform.position;
            // RewardBtn later calls OnEnable on this slot to redraw it.
            base.GetComponentInParent<GiftManager>().genabledisable = this;
            this.timer.SetActive(false);
        }
        else if (this.dayno == currentReward)
        {
            // The timer takes the claimed mark's spot, as the claim button does above.
            this.timer.transform.position = this.claimedbtn.transform.position;
            this.claimbtn.SetActive(false);
            this.timer.SetActive(true);
        }
    }
}
