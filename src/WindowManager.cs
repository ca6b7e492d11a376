/*
 * Shows or hides the scoreboard object each time Tab is pressed, flipping its current active
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour
{

    public GameObject scoreBoard;

    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            this.scoreBoard.SetActive(!this.scoreBoard.activeSelf);
        }
    }
}
