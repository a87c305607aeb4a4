/*
 * Each frame copies the player's banked gold and book count into two Text labels, and skips this
 * while no player is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankTxtScript : MonoBehaviour {

    public ThePlayer playerScript;
    Text txt;
    public Text txt_book;
	// Use this for initialization
	void Start () {
        txt = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        if (playerScript != null)
        {
            txt.text = "Bank: " + playerScript.goldInBank + " Gold.";
            txt_book.text = "Books: " + playerScript.Books;
        }
        
	}
}
