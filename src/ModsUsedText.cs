/*
 * On each enable it rewrites the text as "Modifiers: " followed by each game modifier's translated
 * name and "; ", so the text ends with a separator; with no modifiers only the prefix remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModsUsedText : MonoBehaviour
{
    public Text text;

    private void OnEnable()
    {
        text.text = "Modifiers: ";
        foreach(Modifier mod in ModifierBank.Instance.GameMods)
        {
            text.text += I2.Loc.LocalizationManager.GetTranslation("MOD_NAME/" + mod.Name);
            text.text += "; ";
        }
    }
}
