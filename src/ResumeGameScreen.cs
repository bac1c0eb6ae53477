/*
 * On enable, writes the collected box-of-chocolates count into this object's UILabel.
 */
using UnityEngine;

public class ResumeGameScreen : MonoBehaviour {

    void OnEnable()
    {
        GetComponent<UILabel>().text="Box of\nChocolates\ncollected: " + SceneAssembler.GetInstance().boxOfChocolates.ToString();
    }
}
