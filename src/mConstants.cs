/*
 * Holds game-wide tuning values as static fields and wraps PlayerPrefs to keep the rating, player
 * name, money, unlock flags, online level and XP between sessions. Each accessor reads or writes
 * PlayerPrefs directly under a fixed key, and nothing is cached here. Money and XP updates read
 * the stored value, change it and write it back, and AddXP calls Get_Required_XP to decide when
 * the level advances.
 */
using UnityEngine;

public class mConstants  {

    /// <summary>
    /// These are mutable public statics, so any script can change them at runtime, and every later
    /// reader sees the new value.
    /// </summary>
    public static int NUM_GOALS_TO_WIN = 5;
    public static float BASE_MOVEMENT_SPEED = 12.0f;
    public static float BASE_TURN_SPEED = 10.0f;

    //Trace value for balls
    public static float BALL_MOVE_SPEED = 22.5f;
    //TIME TO SPIN UP
    public static float BASE_CHARGE_TIME = 3.0f;
    //HOW MUCH WILL SPEED BOOST
    public static float BASE_MAX_SPRINT_BOOST = 4.0f;
    //HOW FAST WE SPIN UP!
    public static float BASE_ACCELERATION_SPEED = 65.0f;
    //TIME TO DRAIN MAX STAMINA
    public static float BASE_STAMINA_DRAIN = 10.0f;
    //TIME TO REFILL FROM 0 TO MAX STAMINA
    public static float BASE_STAMINA_REPLENISH = 5.0f;
    //MINIMUM TIME TO SPRINT TO BE CONSIDERED A CHECK
    public static float MIN_SPRINT_TIME_FOR_HIT = 0.2f;
    //MAX FALL SPEED
    public static float MAX_FALL_SPEED = -40.0f;
    //FALL ACCELERATION
    public static float FALL_ACCELERATION_SPEED = -10.0f;

    //iD TO GRAB MONEY
    public static string PLAYER_MONEY_ID = "Player_Money";

    public static float BIGGEST_POSSIBLE_SKILL_GAP = 3.0f;
    public static float RATING_CHANGE_BASE = 50.0f;

    public static void SetRating(int rating)
    {
        PlayerPrefs.SetInt("rating", rating);
    }

    public static int GetRating()
    {
        return PlayerPrefs.GetInt("rating", 0);
    }

    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString("Player_Name", name);
    }
    
    public static string GetPlayerName()
    {
        return PlayerPrefs.GetString("Player_Name", string.Empty);
    }

    public static void AddMoney(int val)
    {
        // A missing key reads as 0, so the first AddMoney call simply stores val.
        PlayerPrefs.SetInt(PLAYER_MONEY_ID, PlayerPrefs.GetInt(PLAYER_MONEY_ID, 0) + val);
    }

    public static void RemoveMoney(int val)
    {
        PlayerPrefs.SetInt(PLAYER_MONEY_ID, PlayerPrefs.GetInt(PLAYER_MONEY_ID, 0) - val);

        // Clamps at zero: with 100 stored, RemoveMoney(250) writes -150, this check sees it and
        // stores 0.
        if(PlayerPrefs.GetInt(PLAYER_MONEY_ID, 0) < 0)
        {
            PlayerPrefs.SetInt(PLAYER_MONEY_ID, 0);
        }
    }
    
    /// <summary>
    /// return true if owned, false if not
    /// </summary>
    public static bool isIDUnlocked(string id)
    {
        // Unlock flags are stored as strings. An unset ID reads as "0" and counts as locked, while
        // a stored value that is not an integer makes int.Parse throw.
        if(int.Parse(PlayerPrefs.GetString(id, "0")) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Marks the ID as unlocked
    /// </summary>
    public static void UnlockID(string id)
    {
        PlayerPrefs.SetString(id, "1");
    }

    #region Online Progession
    public static int GetLevel()
    {
        return PlayerPrefs.GetInt("ONLINE_LEVEL", 1);
    }
    
    public static void SetLevel(int level)
    {
        PlayerPrefs.SetInt("ONLINE_LEVEL", level);
    }
    
    public static int getXP()
    {
        return PlayerPrefs.GetInt("ONLINE_EXP", 0);
    }
    
    public static void SetXP(int xp)
    {
        PlayerPrefs.SetInt("ONLINE_EXP", xp);
    }
    
    public static void AddXP(int xp)
    {
        // Example: at level 1 with 90 XP, AddXP(30) stores 120, which meets the requirement of
        // 100. XP is then reset to 0, the extra 20 is dropped and the level becomes 2, so at most
        // one level is gained per call.
        PlayerPrefs.SetInt("ONLINE_EXP", getXP() + xp);
    
        int current_Required_XP = Get_Required_XP(GetLevel());
    
        if(getXP() >= current_Required_XP)
        {
            SetXP(0);
            SetLevel(GetLevel() + 1);
        }
    }
    
    public static int Get_Required_XP(int current_Level)
    {
        int remaining_XP = 0;
    
        // Levels 1 to 7 use the table and any other level needs level*500. For example, level 8
        // needs 4000, while level 0 or below needs 0 or less, so any XP triggers a level-up.
        switch(current_Level)
        {
            case 1:
                return 100;
                break;
                
            case 2:
                return 200;
                break;
                
            case 3:
                return 400;
                break;
                
            case 4:
                return 800;
                break;
                
            case 5:
                return 1200;
                break;
                
            case 6:
                return 1600;
                break;
                
            case 7:
                return 2000;
                break;
                
            default:
                return current_Level * 500;
                break;
        }
    }
    #endregion
}
