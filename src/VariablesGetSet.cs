/*
 * Registers two Yarn functions that read and change five GameManager stats by short name. "var"
 * returns the current integer. "setvar" takes one string of the form name/amount, adds the amount
 * and clamps the result. An unknown name is logged; a read returns 0 and a change does nothing.
 */
using UnityEngine;
using Yarn.Unity;

public class VariablesGetSet : MonoBehaviour
{
    [SerializeField]
    DialogueRunner dialogueRunner;

    void Awake()
    {
        dialogueRunner.AddFunction("var", 1, delegate (Yarn.Value[] para) { return IdentifyVariable(para[0].AsString); });
        dialogueRunner.AddFunction("setvar", 1, delegate (Yarn.Value[] para) { SetFunctions(para); });
    }

    /// <summary>
    /// "hungerdel" maps to the hunger field and "hungerbar" to hungerBarrett; the same names are
    /// used by SetFunctions.
    /// </summary>
    public int IdentifyVariable(string v)
    {
        switch (v)
        {
            case "bruises":
                return GameManager.Instance.bruises;
            case "faith":
                return GameManager.Instance.faith;
            case "morale":
                return GameManager.Instance.morale;
            case "hungerdel":
                return GameManager.Instance.hunger;
            case "hungerbar":
                return GameManager.Instance.hungerBarrett;
            default:
                Debug.Log("Can't find variable.");
                return 0;
        }
    }

    public void SetFunctions(Yarn.Value[] paras)
    {
        string valWithVar = paras[0].AsString;
        // Example: "faith/-2" splits into "faith" and "-2", so val is -2. A faith of 1 becomes -1,
        // which is then clamped to 0.
        string[] splitString = valWithVar.Split('/');
        Debug.Log(splitString[0] + " " + splitString[1]);

        int val = 0;
        // If the amount is not an integer, val stays 0, and the stat changes only through the
        // clamp.
        int.TryParse(splitString[1], out val);
        Debug.Log("current value of val: " + val);


        // Clamp ranges are 0 to 6 for bruises and faith, 0 to 4 for morale, and 0 to 10 for both
        // hunger values.
        switch (splitString[0])
        {
            case "bruises":
                GameManager.Instance.bruises += val;

                if (GameManager.Instance.bruises < 0)
                    GameManager.Instance.bruises = 0;
                if (GameManager.Instance.bruises > 6)
                    GameManager.Instance.bruises = 6;
                break;
            case "faith":
                GameManager.Instance.faith += val;

                if (GameManager.Instance.faith < 0)
                    GameManager.Instance.faith = 0;
                if (GameManager.Instance.faith > 6)
                    GameManager.Instance.faith = 6;
                break;
            case "morale":
                GameManager.Instance.morale += val;

                if (GameManager.Instance.morale < 0)
                    GameManager.Instance.morale = 0;
                if (GameManager.Instance.morale > 4)
                    GameManager.Instance.morale = 4;
                break;
            case "hungerdel":
                GameManager.Instance.hunger += val;

                if (GameManager.Instance.hunger < 0)
                    GameManager.Instance.hunger = 0;
                if (GameManager.Instance.hunger > 10)
                    GameManager.Instance.hunger = 10;
                break;
            case "hungerbar":
                GameManager.Instance.hungerBarrett += val;

                if (GameManager.Instance.hungerBarrett < 0)
                    GameManager.Instance.hungerBarrett = 0;
                if (GameManager.Instance.hungerBarrett > 10)
                    GameManager.Instance.hungerBarrett = 10;
                break;
            default:
                Debug.Log("Can't find variable.");
                break;
        }


        
    }
}
