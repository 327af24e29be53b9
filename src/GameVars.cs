/*
 * Holds game-wide state in a lazily created singleton: a six-slot follower party, counters and the
 * player position. Followers go into the first empty slot and are removed by reference, so the
 * party can have gaps that later additions fill. Reset discards everything for a fresh instance
 * seeded with the starter in slot 0.
 */
using UnityEngine;

public class GameVars
{
    private static GameVars _instance;
    public Vector2 Position;

    public FollowerData[] Followers = new FollowerData[6];
    public int totalFollowers = 1;
    public int versesFound = 0;
    public bool WatchedInitialCutscene = false;

    public GameVars()
    {
        this.Followers[0] = FollowerData.Create(Resources.Load<Species>("Starter"), 2);
    }

    public static GameVars Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameVars();
            }
            return _instance;
        }
    }

    public bool AddFollower(FollowerData follower)
    {
        // The count rises even when every slot is full and false is returned.
        totalFollowers++;
        for (int i = 0; i < Followers.Length; ++i)
        {
            if (Followers[i] == null)
            {
                Followers[i] = follower;

                return true;
            }
        }

        return false;
    }

    public void RemoveFollower(FollowerData follower)
    {
        for (int i = 0; i < Followers.Length; ++i)
        {
            if (ReferenceEquals(Followers[i], follower))
                Followers[i] = null;
        }
    }


    public void healFollowers()
    {
        for (int i = 0; i < Followers.Length; ++i)
        {
            if (Followers[i] != null)
            {
                Followers[i].CurrentHp = Followers[i].Hp;
            }
        }
    }

    public void addVerse()
    {
        // Caps the count at 9; further calls do nothing.
        if (versesFound < 9)
        {
            versesFound += 1;
        }
    }
    
    public FollowerData getFirstFollowerAlive()
    {
        for (int i = 0; i < Followers.Length; i += 1)
        {
            // Skips empty slots and fallen followers; returns null when no follower has positive
            // HP.
            if (Followers[i] != null && Followers[i].CurrentHp > 0)
            {
                return Followers[i];
            }
        }

        return null;
    }

    public static void Reset()
    {
        _instance = new GameVars();
    }
}
