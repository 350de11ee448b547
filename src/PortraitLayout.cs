using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Clase que contiene toda la lógica del panel de informacion del jugador:
//Se actualiza cuando el primer panel esta abierto
//Se actualiza cuando se selecciona una flota
public class PortraitLayout : MonoBehaviour {

    public GameObject Interface;

    public GameObject Model;

    public Image IconImage;

    
    

    List<GameObject> items;  //lista que contiene los gameobjects generados dinámicamente de los portraits
        

    //Cada vez que se activa el comportamiento
    private void OnEnable()
    {
        Refresh();
    }

   
    //Refresh the Portraits
    public void Refresh() {


        // Clearing first also hides the panel, so it stays hidden when the early return below is
        // taken.
        Clear();

        Player p = PlayerManager.Instance.ActivePlayer;

        // Portraits appear only for a local UserPlayer that owns at least one fleet.
        if(p == null || p.GetType() != typeof(UserPlayer) || p.OwnedFleets == null || p.OwnedFleets.Count == 0)
        {
            return;
        }
        
        Interface.SetActive(true);

        //Genera el icono de bandera del jugador
        IconImage.sprite = p.playerInfo.ChosenRace.Fleets[0].GalaxyPrefab.GetComponent<GalaxyFleetVisual>().Ownership.GetComponent<SpriteRenderer>().sprite;
        

        //Por cada una de las flotas del jugador, genera un boton
        for (int i = 0;i<p.OwnedFleets.Count; i++)
        {
            Fleet f = p.OwnedFleets[i];

            if (f == null)
                continue;


            // Clones are made next to the hidden Model so they share its layout parent.
            GameObject item = Instantiate(Model, Model.transform.parent);
            item.SetActive(true);
            items.Add(item);

            //Une el boton a la flota
            item.GetComponent<PortraitButton>().Setup(f);
        }


    }

    void Clear() 
    {
        Interface.SetActive(false);
        Model.SetActive(false);

        // items is created on first use here, so Refresh can add to it even when OnEnable is the
        // first call.
        if (items == null)
        {
            items = new List<GameObject>();
            return;
        }


        //Destroy all existing buttons
        foreach (GameObject item in items)
        {
            Destroy(item);
        }

        

        //Crea una nueva lista (para borrar los que están)
        items = new List<GameObject>();
    }

    private void OnDisable()
    {
       Clear();
    }




    /// <summary>
    /// Only buttons under this object that are active are searched, and every button bound to the
    /// fleet is notified.
    /// </summary>
    public void OnFleetSelected(Fleet fleet) {

        
        foreach (PortraitButton item in GetComponentsInChildren<PortraitButton>())
        {
            if (item.AttachedFleet == fleet)
            {
                item.OnAttachedFleetSelected();
            }
        }
    }

   
}
