using UnityEngine;
using UnityEngine.UI;

public class TradeScreenManager : MonoBehaviour {

    public static TradeScreenManager Instance;

    public ResourceCost CurrentlySelling; //type and amount
    public ResourceCost CurrentlyBuying; //type and amount

    public Image ToSellImage;
    public Image ToBuyImage;

    public Text ToSellText;
    public Text ToBuyText;

    public Slider slider;

    public GameObject confirmGroup;
    public GameObject resButtonsGroup;

    public SoundInfo OnConfirmSound;

    /// <summary>
    /// Each enabled manager takes over Instance.
    /// </summary>
    private void OnEnable()
    {
        Instance = this;
        initScreen();
    }

    /// <summary>
    /// Initiate the screeen settings :
    /// - Deactivate the images and the slider
    /// - Create the ResourcesCost depending on the player's dynamic resources (material and hapiness upper n under)
    /// - Deactivate the confirm buttons and activate the cancel buttons and the currency selection buttons
    /// </summary>
    private void initScreen()
    {
        CurrentlyBuying = null;
        CurrentlySelling = null;
        ToSellImage.enabled = false;
        ToBuyImage.enabled = false;
        slider.interactable = false;

        confirmGroup.SetActive(false);
        resButtonsGroup.SetActive(true);

		// With this perk the happiness trade buttons are hidden in both the sell and buy groups,
		// and shown again for a player without it.
		bool replicant = PlayerManager.Instance.ActivePlayer.HasPerk("REPLICANT");
        resButtonsGroup.transform.Find("ToSellButtons").Find("hap").gameObject.SetActive(!replicant);
        resButtonsGroup.transform.Find("ToBuyButtons").Find("hap").gameObject.SetActive(!replicant);

        UpdateTexts();
        // Selling defaults to the resource the player has most of and buying to the one they have
        // least of.
        SetResourceToTrade(true, PlayerManager.Instance.ActivePlayer.HasMostOrLeastOf(true));
        SetResourceToTrade(false, PlayerManager.Instance.ActivePlayer.HasMostOrLeastOf(false));
    }


    /// <summary>
    /// Reinit the trade screen but considering the fact that a trade has just been made
    /// </summary>
    private void reinitScreenAfterTrade()
    {
        slider.value = 0;
        confirmGroup.SetActive(false);
        resButtonsGroup.SetActive(true);
        // The same pair is kept but a fresh zero-cost ResourceCost is built, and the slider is
        // recomputed for the new amount.
        SetResourceToTrade(true, CurrentlySelling.Type);
        SetResourceToTrade(false, CurrentlyBuying.Type);

        UpdateTexts();
    }

    private void OnDisable()
    {
        resButtonsGroup.SetActive(false);
    }

    public void UpdateTexts()
    {
        // The amount sold is shown as a negative number.
        ToSellText.text = CurrentlySelling == null ? "" : (-CurrentlySelling.Cost).ToString();
        ToBuyText.text = CurrentlyBuying == null ? "" : CurrentlyBuying.Cost.ToString();
    }


    /// <summary>
    /// The slider range is 0 to the player's whole stock of the sold resource.
    /// </summary>
    void setUpSlider()
    {
        Player p = PlayerManager.Instance.ActivePlayer;

        slider.interactable = true;
        int playerResourceAmountToTrade = p.GetCurrentResource(CurrentlySelling.Type);
        slider.maxValue = playerResourceAmountToTrade;

        int tradePrice = p.GetTradePrice(CurrentlySelling.Type, CurrentlyBuying.Type);

        slider.minValue = 0;
        slider.value = 0;

    }

    /// <summary>
    /// Snaps the value down to a multiple of the trade price; the number of whole multiples is the
    /// amount bought. Example: price 3 and slider 10 give 9 sold and 3 bought.
    /// </summary>
    public void OnSliderChange(float value)
    {
        //adjust the value to a multiple of the cost of the pair ressource - to trade
        int valInt = (int)value;

        int tradePrice = PlayerManager.Instance.ActivePlayer.GetTradePrice(CurrentlySelling.Type, CurrentlyBuying.Type);

        int quotient = (valInt / tradePrice);

        valInt = quotient * tradePrice;

        //actualise the slider, the ressource cost and texts
        slider.value = valInt;
        CurrentlySelling.Cost = valInt;
        CurrentlyBuying.Cost = quotient;

        UpdateTexts();

        // Uses the raw slider value, so the confirm group can show even when the snapped amount is
        // 0.
        confirmGroup.SetActive(value != 0);
    }


    /// <summary>
    /// The gain is applied before the cost is consumed.
    /// </summary>
    public void OnConfirm()
    {
        PlayerManager.Instance.ActivePlayer.GetResource(CurrentlyBuying);
        PlayerManager.Instance.ActivePlayer.ConsumeResource(CurrentlySelling);

        SoundManager.Instance.PlaySound(OnConfirmSound);

        reinitScreenAfterTrade();
    }


    public void OnCancel()
    {

        initScreen();
    }


    /// <summary>
    /// Any pick resets that side's amount to 0; the slider is enabled only when both sides are set
    /// and differ.
    /// </summary>
    public void SetResourceToTrade(bool toSell, ResourceType type)
    {


        if (toSell)
        {
            CurrentlySelling = new ResourceCost() { Cost = 0, Type = type };
            ToSellImage.enabled = true;
            ToSellImage.sprite = IconBank.Instance.GetIconForResource(CurrentlySelling.Type);
            ToSellImage.SetNativeSize();
        }
        else
        {
            CurrentlyBuying = new ResourceCost() { Cost = 0, Type = type };
            ToBuyImage.enabled = true;
            ToBuyImage.sprite = IconBank.Instance.GetIconForResource(CurrentlyBuying.Type);
            ToBuyImage.SetNativeSize();
        }

        //current amount set to 0
        //Activates the slider for player choice

        if (CurrentlyBuying != null && CurrentlySelling != null)
        {
            if (CurrentlyBuying.Type != CurrentlySelling.Type)
            {
                setUpSlider();
            }
            else
            {
                slider.interactable = false;
            }
        }


    }
}
