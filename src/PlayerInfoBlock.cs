using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoBlock : MonoBehaviour
{
    public Text Title;
    public InputField PlayerName;
    public Dropdown RaceDP;
    public Dropdown AIDP;

    /// <summary>
    /// The order picks the defaults: the race option equals the order, and the AI option is 0 for
    /// player 0 and 1 for the rest, so order 2 gives race 2 and AI 1.
    /// </summary>
    public void Setup(int order)
    {
        Title.text = "Player "+order;
        PlayerName.text = "NomRandom" + order;
        RaceDP.value = order;
        AIDP.value = order==0 ? 0 : 1;
    }
}
