using System;
using UnityEngine;  // Unity Engine Library

// CLASS THIRD REWARD
//The purpose of this specific class is to
//1) give player 3rd daily reward
//2) Sets up a textplaceholder that represent DateTime
//3) eash time player quit date time is saved
//4) Controlls panel

public class thirdreward : MonoBehaviour
{
    public GameObject panl;
    public UnityEngine.UI.Text quit;
    public UnityEngine.UI.Text start;
    

    // Use this for initialization
    void Start()
    {
        // Only the day of the month is stored, as a two-digit string.
        PlayerPrefs.SetString("date_time", System.DateTime.Now.ToString("dd"));
        Debug.Log("starting date " + PlayerPrefs.GetString("date_time"));

        Debug.Log("Last date " + PlayerPrefs.GetString("date_time_on_Quit"));

        //START VALUE GET
        quit.text = PlayerPrefs.GetString("date_time_on_Quit"); // PREV.
        start.text = PlayerPrefs.GetString("date_time"); // NOW.

        // Parsing the string to and int that comapare exe. 
        int startingvalue = int.Parse(start.text);
        int.TryParse(quit.text, out int endvalue); // no quit date yet reads as 0

        // diffrence must be greater that 0
        int Difference = startingvalue - endvalue;

        Debug.Log(" total difference " + Difference);
    } // end of start

    private void OnApplicationQuit()
    {
        // Written only on application quit. TestingQuitDate writes the same value on demand.
        PlayerPrefs.SetString("date_time_on_Quit", System.DateTime.Now.ToString("dd")); // SAVED on quit.
    }

    public void TestingQuitDate()
    {
        PlayerPrefs.SetString("date_time_on_Quit", System.DateTime.Now.ToString("dd")); // SAVED on quit.
    }

    public void openpanel()
    {
        panl.SetActive(true);
    }

    public void Closepanel()
    {
        panl.SetActive(false);
    }

    public void ThirddayReward()
    {
        // add to the value of 5

        int money = PlayerPrefs.GetInt("shieldcount");  // take the money value
        print("a" + money);
        money = money + 5;// add money + 5
        PlayerPrefs.SetInt("shieldcount", money); // set the value
        print("a after" + money);
        


          // END OF THIRD REWARD DAY FUNC
    }

  

   
} // end of class
