/*
 * Holds a list of entities. Step calls each one's step. ClearChild sets every entity's game to
 * null, which destroys or recycles it through deEntity.
 */
using System.Collections.Generic;
using UnityEngine;

public class deEngine : MonoBehaviour
{
    private List<deEntity> sceneList = new List<deEntity>();

    public void AddChild(deEntity ett)
    {
        sceneList.Add(ett);
    }

    public void RemoveChild(deEntity ett)
    {
        sceneList.Remove(ett);
    }

    public void ClearChild()
    {
        // Entities are walked from the end, starting at the last index.
        int num = sceneList.Count;
        while (num-- > 0)
        {
            sceneList[num].game = null;
        }
    }

    public void Step()
    {
        int num = sceneList.Count;
        while (num-- > 0)
        {
            sceneList[num].step();
        }
    }
}
