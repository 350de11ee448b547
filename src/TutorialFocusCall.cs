using UnityEngine;

/// <summary>
/// Component pour faire apparaître un cercle d'indication autour d'un objet (identifié par son nom dans la hierarchie) défini dans le inspector.
/// Fais disparaître le cercle si le component se désactive
/// </summary>
public class TutorialFocusCall : MonoBehaviour {

    public string FocusOnObjectWithName = "";

    private GameObject particles;

    private void OnEnable()
    {
        // An empty name shows no circle, and an unknown name makes nothing.
        if (FocusOnObjectWithName != "")
        {
            GameObject obj = GameObject.Find(FocusOnObjectWithName);
            if(obj == null)
            {
                return;
            }

            // Copies the "particles" child under the target, then hides the template so only the
            // copy shows.
            particles = Instantiate(transform.Find("particles").gameObject, obj.transform);

            transform.Find("particles").gameObject.SetActive(false);
            particles.SetActive(true);
        }
    }

    private void OnDisable()
    {
        // The copy is removed whenever this component is disabled.
        Destroy(particles);
    }
}
