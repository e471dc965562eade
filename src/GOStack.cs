/*
 * Keeps a growable pool of copies of one template, each put under an optional parent. The
 * constructor pre-creates inactive copies, Get hands out the first inactive copy or adds a new one
 * when all are active, and Reset deactivates every copy so all can be handed out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GOStack
{

    GameObject parent;
    List<GameObject> objects = new List<GameObject>();
    GameObject template;

    public GOStack(GameObject parent, GameObject template, int size = 20)
    {
        this.parent = parent;
        this.template = template;
        for (int i = 0; i < size; i++)
        {
            objects.Add(GameObject.Instantiate(template));
            objects[i].SetActive(false);
            if (parent != null)
            {
                objects[i].transform.SetParent(parent.transform);
            }
        }
    }

    public void Reset()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(false);
        }
    }

    public GameObject Get()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            // Get never activates what it returns, so a copy counts as taken only once the caller
            // activates it; two calls with no activation in between return the same object.
            if (!objects[i].activeSelf)
            {
                return objects[i];
            }
        }

        objects.Add(GameObject.Instantiate(template));
        if (parent != null)
        {
            objects[objects.Count - 1].transform.SetParent(parent.transform);
        }

        return objects[objects.Count - 1];
    }


}
