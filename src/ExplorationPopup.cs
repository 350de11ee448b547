/*
 * Shows the exploration reward for the planet in the FLOW machine's "CURRENT PLANET" variable each
 * time the popup is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExplorationPopup : MonoBehaviour
{
    //config
    public PlayMakerFSM FLOW;
    public TextMeshProUGUI descriptionText;
    public MixedResourceFrame resFrame;
    public Image techImage;

    private void OnEnable()
    {
        Planet scannedPlanet = FLOW.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>();
        // FetchReward is called on every enable of the popup.
        ExploReward reward = ExplorationRewardsManager.Instance.FetchReward(scannedPlanet);
        // A reward with no tech and no resource sends "DONE" to FLOW and leaves the popup
        // unfilled.
        if(reward.NewTech == null && reward.Resource == null)
        {
            FLOW.SendEvent("DONE");
            return;
        }
        descriptionText.text = reward.Description;
        if (reward.NewTech == null)
        {
            techImage.gameObject.SetActive(false);
        }
        else
        {
            techImage.sprite = reward.NewTech.Icon;
            techImage.gameObject.SetActive(true);
        }
        resFrame.displayTexts(reward.Resource);
        // displayTexts runs first and can take null; the frame is hidden when there is no resource
        // or its total value is 0.
        resFrame.gameObject.SetActive(reward.Resource != null && reward.Resource.GetTotalValue() != 0);
    }
}
