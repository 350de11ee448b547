/*
 * Rebuilds a column of player info blocks under the object named Vertical, removing the previous
 * blocks first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoLayout : MonoBehaviour
{
    public GameObject PlayerInfoBlock;

    private List<GameObject> items;

    // Start is called before the first frame update
    void Start()
    {
        UpdateBlocks(2);
    }

    public void UpdateBlocks(int pCount)
    {
        if (items != null)
        {
            foreach (var item in items)
            {
                // Destroy is deferred to the end of the frame, so old blocks briefly exist
                // alongside the new ones.
                Destroy(item);
            }
        }

        items = new List<GameObject>();

        // The bound is inclusive: pCount 2 creates blocks 0, 1 and 2, three in all.
        for (int i = 0; i <=  pCount; i ++)
        {
            GameObject block = Instantiate(PlayerInfoBlock, GameObject.Find("Vertical").transform);
            block.GetComponent<PlayerInfoBlock>().Setup(i);
            items.Add(block);
        }
    }
}
