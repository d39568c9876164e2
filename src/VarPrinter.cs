/*
 * Editor-only debug overlay that lists named float and bool values in its GUIText. Print stores
 * the latest value for a name, adding the name on first use. Update rebuilds the text
 * UpdateInterval times per second: floats first, formatted to two decimals, then bools. Outside
 * the editor, the object is destroyed in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class VarPrinter : MonoBehaviour {

    public static VarPrinter SP;
    
    private Dictionary<string, float> floatValues = new Dictionary<string, float>();
    private Dictionary<string, bool> boolValues = new Dictionary<string, bool>();

    private float timeLeftTillUpdate = 0;
    private float timePerUpdate = 0;

    public int UpdateInterval = 10;

    public Color textColor = Color.black;

    void Awake()
    {
        SP = this;

        // SP is still assigned first, and Destroy takes effect only at the end of the frame.
        if(!Application.isEditor){
			Destroy(gameObject);
		}
    }

    void Start()
    {
        // Outside the editor, before the object is destroyed, the component is disabled and its
        // text cleared, so nothing is shown there.
        if (!Application.isEditor)
        {
            this.enabled = false;
            this.guiText.text = string.Empty;
        }
        
        guiText.material.color = textColor;
    }
    
    public void Print(string name, float value)
    {
        if (floatValues.ContainsKey(name))
        {
            floatValues[name] = value;
        }
        else
        {
            floatValues.Add(name, value);
        }
    }

    public void Print(string name, bool value)
    {
        if (boolValues.ContainsKey(name))
        {
            boolValues[name] = value;
        }
        else
        {
            boolValues.Add(name, value);
        }
    }

    void Update()
    {
        // At the default of 10 refreshes per second, each refresh is 0.1 s apart. With 0, the
        // float division gives infinity, so after the first refresh the text is never refreshed
        // again.
        timePerUpdate = 1f / UpdateInterval;
        timeLeftTillUpdate -= Time.deltaTime;

        if (timeLeftTillUpdate <= 0)
        {
            // Adding the period instead of resetting keeps the average rate, but at most one
            // refresh happens per frame.
            timeLeftTillUpdate += timePerUpdate;
            UpdateText();
        }
    }

    void UpdateText()
    {
        string result = string.Empty;

        foreach (KeyValuePair<string, float> element in floatValues)
        {
            result = result + element.Key + ": " + element.Value.ToString("N2") + "\n";
        }

        foreach (KeyValuePair<string, bool> element in boolValues)
        {
            result = result + element.Key + ": " + element.Value.ToString() + "\n";
        }

        this.guiText.text = result;
    }
}
