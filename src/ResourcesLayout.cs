/*
 * Shows the active player's stock and per-turn income of material, science and happiness. Refresh
 * runs on every enable and can be called from elsewhere through the static Instance that Awake
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesLayout : MonoBehaviour {

    //Config
    public static ResourcesLayout Instance;


    //Refs
    public Text MatText;
    public Text MatIncomeText;
    public Text SciText;
    public Text SciIncomeText;
    public Text HapText;
    public Text HapIncomeText;

    public GameObject HapDisplay;


    private void Awake() {

        Instance = this;
    }

    private void OnEnable() {
        Refresh();
    }

    public void Refresh() {

        Player p = PlayerManager.Instance.ActivePlayer;

        MatText.text = p.CurrentMaterial.ToString();
        SciText.text = p.CurrentScience.ToString();
        HapText.text = p.CurrentHappiness.ToString();

        int happinessIncome = p.GetHappinessIncome();
        // A positive income gets a leading "+", a negative one keeps the minus sign from ToString,
        // and zero shows nothing: 5 gives "+5", -3 gives "-3", 0 gives "".
        HapIncomeText.text = happinessIncome > 0 ? "+" + happinessIncome : happinessIncome < 0 ? happinessIncome.ToString() : "";

        int sciIncome = p.GetScienceIncome();
        SciIncomeText.text = sciIncome > 0 ? "+" + sciIncome : sciIncome < 0 ? sciIncome.ToString() : "";

        int matIncome = p.GetMaterialIncome();
        MatIncomeText.text = matIncome > 0 ? "+" + matIncome : matIncome < 0 ? matIncome.ToString() : "";


        // With the REPLICANT perk the happiness display is hidden; nothing here turns it back on.
        if (p.HasPerk("REPLICANT"))
        {
            HapDisplay.SetActive(false);
        }
    }

    
}
