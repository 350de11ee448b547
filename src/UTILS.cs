using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class UTILS
{
    public static Vector3 LAST_TOUCH_POS;

    public static bool IS_MOBILE()
    {
        bool BOOL_VALUE = true;
#if UNITY_EDITOR
        return BOOL_VALUE;
#elif UNITY_ANDROID || UNITY_IOS
        return true;
#else
        return false;
#endif
    }


    public static Vector3 GET_CURSOR_POSITION()
    {
        if (IS_MOBILE())
        {
            if (Input.touchCount > 0) LAST_TOUCH_POS = Input.GetTouch(0).position;
            return LAST_TOUCH_POS;
        }
        return Input.mousePosition;
    }

    public static bool IS_TOUCHED()
    {
        if (IS_MOBILE())
        {
            if (Input.touchCount == 0) return false;
            return (Input.GetTouch(0).phase == TouchPhase.Began);
        }
        return Input.GetMouseButtonDown(0);
    }


    public static bool IS_RELEASED()
    {
        if (IS_MOBILE())
        {
            if (Input.touchCount == 0) return false;
            return (Input.GetTouch(0).phase == TouchPhase.Ended);
        }
        return Input.GetMouseButtonUp(0);
    }


    public static bool RAYCAST2D_THIS(Collider2D coll)
    {
        //on veut savoir si un curseur/touché est sur ce collider (Respecte au support 3D)
        Vector3 CURS_POS = Camera.main.ScreenToWorldPoint(GET_CURSOR_POSITION());
        RaycastHit2D HIT = Physics2D.Raycast(CURS_POS, Vector2.zero);
        return HIT.collider == coll;
    }

    public static void AbleButton(GameObject go, bool able)
    {
        go.GetComponent<Button>().interactable = able;
    }

    public static void DisplayCostInFrame(GameObject frame, ResourceCost cost)
    {
        if (frame.transform.Find("Price") != null)
        {
            frame.transform.Find("Price").GetComponent<Text>().text = cost.Cost.ToString();
        }
        else
        {
            frame.GetComponentInChildren<Text>().text = cost.Cost.ToString();
        }
        
        frame.transform.Find("Icon").GetComponent<Image>().sprite = IconBank.Instance.GetIconForResource(cost.Type);
    }

    public static void SetCountOfCanvasImage(GameObject model, int count)
    {
        model.SetActive(false);

        foreach (Transform child in model.transform.parent.GetComponentsInChildren<Transform>())
        {
            if (child != model.transform.parent && child != model.transform)
            {
                MonoBehaviour.Destroy(child.gameObject);
            }
        }

        for (int i = 0; i < count; i++)
        {
            GameObject newGO = MonoBehaviour.Instantiate(model, model.transform.parent);
            newGO.SetActive(true);

        }

    }
    public static int SommePrecedents(int n)
    {
        int somme = 0;
        for (int i = 0; i <= n; i++)
        {
            somme += (i + 1);
        }
        return somme;
    }

    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        obj.layer = layer;

        foreach (Transform child in obj.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }

    public static string GetRandomPlanetName(string prefix = "")
    {
        string result = prefix;

        if (prefix != "" || UnityEngine.Random.value < 0.5f)
        {
            //coordonneee spatiales
            int characters = UnityEngine.Random.Range(1, 5);

            for (int i = 0; i < characters; i++)
            {
                result += (char)(65 + UnityEngine.Random.Range(0, 26));
            }

            result += UnityEngine.Random.value < 0.5f ? "-" : "/";

            result += UnityEngine.Random.Range(0, 9999).ToString();
        }
        else
        {
            //generation de nom au hasard

            int characters = UnityEngine.Random.Range(1, 5);

            string[] firsts = new string[] { "o", "a", "ma", "plu", "nep", "ast", "ce", "re", "li", "lu",
                "luy", "tau", "ep", "si", "bar", "pro", "xi", "ti", "gli", "eri", "da", "vir", "gi", "ve", "ju", "pi" };

            for (int i = 0; i < characters; i++)
            {
                result += firsts[UnityEngine.Random.Range(0, firsts.Length)];
            }

            string[] lasts = new string[] { "ton", "lon", "us", "nus", "i", "ion", "" };

            result += lasts[UnityEngine.Random.Range(0, lasts.Length)];

            TextInfo ti = new CultureInfo("en-US", false).TextInfo;
            result = ti.ToTitleCase(result);
        }


        return result;
    }


    public static Vector3 zeroZ(this Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0);
    }

    public static MixedResourcesInfo GetRandomMixedResource(int min, int max)
    {
        int diff = UnityEngine.Random.Range(min, max);

        int happiness = Mathf.RoundToInt(UnityEngine.Random.Range(0.3f, diff));
        diff -= happiness;

        int material = UnityEngine.Random.Range(0, diff);
        diff -= material;

        int science = diff;

        return new MixedResourcesInfo
        {
            Happiness = happiness,
            Material = material,
            Science = science
        };
    }

}
