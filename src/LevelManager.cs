using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    void Awake()
    {
        instance = this;
    }

    // The first level, from 2 to 20, that is still locked; level 1 where none is.
    public int GetLockedLevel()
    {
        for (int level = 2; level <= 20; level++)
        {
            // A key that is missing reads 0, so only a stored 1 counts as unlocked.
            if (PlayerPrefs.GetInt("RLevel" + level) != 1)
            {
                return level;
            }
        }
        return 1;
    }
}
