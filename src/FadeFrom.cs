/*
 * On start, fades this object in from zero alpha, then removes this component.
 */
using UnityEngine;

public class FadeFrom : MonoBehaviour
{
  public float Time = 0.5f;

  void Start( )
  {
    iTween.FadeFrom(gameObject, 0, Time);
    Destroy(this);
  }
}
