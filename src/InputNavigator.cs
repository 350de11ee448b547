/*
 * When a configured navigation key is pressed, moves UI selection to the selectable below the
 * current one. If nothing is selected or there is nothing below, selection wraps to the event
 * system's first selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputNavigator : MonoBehaviour
{
  //###############################################################//

  public KeyCode[] NavigationKeys = {KeyCode.Tab};

  //===============================================================//

  private EventSystem system;
  private bool _keyDown;

  //###############################################################//

  void Start()
  {
    // Update relies on this cached reference, so an event system must exist when Start runs.
    system = EventSystem.current;
  }


  void Update()
  {
    _keyDown = false;

    // Checking anyKeyDown first means the key list is scanned only on frames with a fresh press.
    if (Input.anyKeyDown)
    {
      foreach (KeyCode k in NavigationKeys)
      {
        if (Input.GetKeyDown(k))
        {
          _keyDown = true;
          break;
        }
      }
    }

    if (_keyDown)
    {
      GameObject current = system.currentSelectedGameObject;
      Selectable currentSelectable = current != null ? current.GetComponent<Selectable>() : null;
      Selectable next = currentSelectable != null ? currentSelectable.FindSelectableOnDown() : null;
      if (next != null)
      {
        // The simulated click on an input field activates its caret, not just its highlight.
        InputField inputfield = next.GetComponent<InputField>();
        if (inputfield != null)
          inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret

        system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
      }

      else
      {
        // Also reached when nothing is selected, so the first press focuses the first selected
        // object.
        system.SetSelectedGameObject(system.firstSelectedGameObject, new BaseEventData(system));
      }
    }
    return;
  }
}
