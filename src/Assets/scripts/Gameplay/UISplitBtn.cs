using FairyGUI;
using UnityEngine;

public class UISplitBtn : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
