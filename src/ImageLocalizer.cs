/*
 * At start, replaces this object's Image sprite with the assigned Russian sprite when the system
 * language is Russian.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLocalizer : MonoBehaviour {
    public Sprite russian;

     void Start () {
         if (Application.systemLanguage == SystemLanguage.Russian)
         {
             gameObject.GetComponent<Image>().sprite = russian;
         }
    }
	
	// Update is called once per frame
	void Update () {
	
	}




}
