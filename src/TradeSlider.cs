using UnityEngine;
using UnityEngine.UI;
using IndiRTS;


/// <summary>
/// Holds no behaviour.
/// </summary>
public class TradeSlider : MonoBehaviour
{

}
