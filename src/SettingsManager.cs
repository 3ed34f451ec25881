/*
 * Keeps a settings panel's widgets and PlayerPrefs in step. Start reads the saved Sound, Music,
 * Quality and Control values into the toggles and quality label, and the public handlers write
 * changes back. The quality label text is itself the state that the Next and Prev handlers read to
 * choose the next step. Saved quality runs from 1 to 4, while the QualitySettings level runs from
 * 0 to 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

    /// <summary>
    /// Serializable so that the grouped widget references can be assigned in the inspector.
    /// </summary>
    [System.Serializable]
    public class SettingsPanel
    {
        public GameObject settingPanelPrefab;
        public Toggle soundToggle;
        public Toggle musicToggle;
        public Text qualityText;
        public Text controlText;
        public Toggle control1;
        public Toggle control2;
        public Toggle autoGas;
    }

    public SettingsPanel settingsPanel;

    void Start()
    {
        SettingWarmUp();
    }

    /// <summary>
    /// A missing key defaults to 1, so a first run shows sound and music on, Easy quality and
    /// control 1.
    /// </summary>
    void SettingWarmUp() 
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            settingsPanel.soundToggle.isOn = false;
        }
        else
        {
            settingsPanel.soundToggle.isOn = true;
        }

        if (PlayerPrefs.GetInt("Music", 1)== 0)
        {
            settingsPanel.musicToggle.isOn = false;
        }
        else
        {
            settingsPanel.musicToggle.isOn = true;
        }

        // A stored value outside 1 to 4 matches no branch and leaves the label as it was. Only the
        // label is set here; QualitySettings is not called.
        if (PlayerPrefs.GetInt("Quality", 1) == 1)
        {
            settingsPanel.qualityText.text = "Easy";
        }
        else if (PlayerPrefs.GetInt("Quality", 1) == 2)
        {
            settingsPanel.qualityText.text = "Medium";
        }
        else if (PlayerPrefs.GetInt("Quality", 1) == 3)
        {
            settingsPanel.qualityText.text = "High";
        }
        else if (PlayerPrefs.GetInt("Quality", 1) == 4)
        {
            settingsPanel.qualityText.text = "Fantastic";
        }

        // Any stored value other than 1 selects the second control.
        if (PlayerPrefs.GetInt("Control", 1) == 1)
        {
            settingsPanel.control1.isOn = true;
            settingsPanel.control2.isOn = false;
        }
        else
        {
            settingsPanel.control1.isOn = false;
            settingsPanel.control2.isOn = true;
        }
    }

    /// <summary>
    /// Stores 1 or 0 under the Sound key, which SettingWarmUp reads at the next Start.
    /// </summary>
    public void Sound(bool toggle)
    {
        if (toggle)
        {
            PlayerPrefs.SetInt("Sound", 1);
            Debug.Log("Sound : On");
        }
 
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            Debug.Log("Sound : Off");
        }  
    }

    public void Music(bool toggle)
    {
        if (toggle)
        {
            PlayerPrefs.SetInt("Music", 1);
            Debug.Log("Music : On");
        }

        else
        {
            PlayerPrefs.SetInt("Music", 0);
            Debug.Log("Music : Off");
        }
    }

    /// <summary>
    /// Moves the label up one level and saves it. For example, Medium becomes High, saved as 3 with
    /// QualitySettings level 2. At Fantastic, or with any other text, nothing happens.
    /// </summary>
    public void NextQualityText()
    {
        if (settingsPanel.qualityText.text == "Easy")
        {
            settingsPanel.qualityText.text = "Medium";
            PlayerPrefs.SetInt("Quality", 2);
            QualitySettings.SetQualityLevel(1);
            Debug.Log("Quality : 2");
        }
        else if (settingsPanel.qualityText.text == "Medium")
        {
            settingsPanel.qualityText.text = "High";
            PlayerPrefs.SetInt("Quality", 3);
            QualitySettings.SetQualityLevel(2);
            Debug.Log("Quality : 3");
        }
        else if (settingsPanel.qualityText.text == "High")
        {
            settingsPanel.qualityText.text = "Fantastic";
            QualitySettings.SetQualityLevel(3);
            PlayerPrefs.SetInt("Quality", 4);
            Debug.Log("Quality : 4");
        }
    }

    /// <summary>
    /// Steps down the same way as NextQualityText. Easy is the lowest level, and any other text is
    /// ignored.
    /// </summary>
    public void PrevQualityText()
    {
        if (settingsPanel.qualityText.text == "Medium")
        {
            settingsPanel.qualityText.text = "Easy";
            PlayerPrefs.SetInt("Quality", 1) ;
            QualitySettings.SetQualityLevel(0);
            Debug.Log("Quality : 1");
        }
        else if (settingsPanel.qualityText.text == "High")
        {
            settingsPanel.qualityText.text = "Medium";
            PlayerPrefs.SetInt("Quality", 2);
            QualitySettings.SetQualityLevel(1);
            Debug.Log("Quality : 2");
        }
        else if (settingsPanel.qualityText.text == "Fantastic")
        {
            settingsPanel.qualityText.text = "High";
            PlayerPrefs.SetInt("Quality", 3);
            QualitySettings.SetQualityLevel(2);
            Debug.Log("Quality : 3");
        }
    }


    /// <summary>
    /// Sets both toggles directly so that only one stays on, and saves the choice as 1 or 2.
    /// </summary>
    public void SelectControl1()
    {
        settingsPanel.control1.isOn = true;
        settingsPanel.control2.isOn = false;
        PlayerPrefs.SetInt("Control", 1);
        Debug.Log("Control : 1");
    }

    public void SelectControl2()
    {
        settingsPanel.control1.isOn = false;
        settingsPanel.control2.isOn = true;
        PlayerPrefs.SetInt("Control", 2);
        Debug.Log("Control : 2");
    }
    /// <summary>
    /// Switches controlText between ARROW and TILT, and any other text becomes ARROW. Nothing is
    /// saved to PlayerPrefs.
    /// </summary>
    public void NextControl()
    {
        if (settingsPanel.controlText.text == "ARROW")
        {
            settingsPanel.controlText.text = "TILT";
        }
        else
        {
            settingsPanel.controlText.text = "ARROW";
        }
            
        
    }

    /// <summary>
    /// Stores AutoGas as 1 or 0. SettingWarmUp does not load this value back into the autoGas
    /// toggle.
    /// </summary>
    public void AutoGas(bool toggle)
    {
        if (toggle)
        {
            PlayerPrefs.SetInt("AutoGas", 1);
            Debug.Log("AutoGas : On");
        }

        else
        {
            PlayerPrefs.SetInt("AutoGas", 0);
            Debug.Log("AutoGas : Off");
        }
    }
}
