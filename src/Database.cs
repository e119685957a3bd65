/*
 * Keeps the best score in PlayerPrefs under the "record" key and mirrors it onto a menu label and
 * an in-game label. SetRecord writes only when no record exists or the score is strictly higher,
 * then refreshes both labels. While no record is stored, both labels are blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class Database : MonoBehaviour
{

    public Text recordTextMenu;
    public Text recordTextGame;

    private void Start()
    {
        UpdateRecordText();
    }

    public int GetRecord()
    {
        // Returns 0 when no record has been saved yet.
        return PlayerPrefs.GetInt("record");
    }

    public bool HasRecord()
    {
        return PlayerPrefs.HasKey("record");
    }

    public void SetRecord(int point)
    {
        if (!HasRecord() || IsNewRecord(point))
        {
            PlayerPrefs.SetInt("record", point);
            UpdateRecordText();
        }

    }

    public bool IsNewRecord(int points)
    {
        if (!HasRecord())
        {
            return true;
        }

        // Only a score that beats the record is new; a tie is not.
        if (GetRecord() < points)
        {
            return true;
        }
        
        return false;
        
    }

    public void UpdateRecordText() {
        Debug.Log("atualizou record txt "+GetRecord());
        if (HasRecord())
        {
            recordTextGame.text = "record: " + GetRecord();
            recordTextMenu.text = "record: " + GetRecord();
        } else
        {
            recordTextGame.text = "";
            recordTextMenu.text = "";
        }
    }

    public void ClearPlayerPrefes()
    {
        // Deletes every PlayerPrefs key, not only the record, and leaves the labels showing the
        // old text.
        PlayerPrefs.DeleteAll();
    }
    

}
