/*
 * Stores Yarn variables in a dictionary keyed by "$"-prefixed names. ResetToDefaults parses each
 * inspector default by its declared type and passes it through SetValue, so defaults for the
 * mirrored stats also reach GameManager. Because GetValue reads those stats live, changes made
 * outside Yarn (such as by setvar) are what Yarn sees. Update renders the dictionary into an
 * optional debug text each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Yarn;

namespace Yarn.Unity
{
    /// <summary>
    /// This Yarn variable storage mirrors five story stats into GameManager. Reads of those come
    /// from the live GameManager fields, and of any other variable from the stored dictionary.
    /// </summary>
    public class VariableStorageFA : VariableStorageBehaviour, IEnumerable<KeyValuePair<string, Yarn.Value>>
    {
        /// <summary>
        /// name is given without the "$" prefix, and value is text parsed according to type.
        /// </summary>
        [Serializable]
        public class DefaultVariable
        {
            public string name;
            public string value;

            public Value.Type type;
        }

        public DefaultVariable[] defaultVariables;

        Dictionary<string, Value> variables = new Dictionary<string, Value>();

        // Optional UI for showing the list of variables in the game
        [Header("Optional debugging tools")]
        [SerializeField]
        internal Text debugTextView;

        internal void Awake()
        {

        }

        public override void ResetToDefaults()
        {
            Clear();

            foreach (var defaultVariable in defaultVariables)
            {
                object value;

                // Convert this default variable's value to an object depending
                // on its type
                switch (defaultVariable.type)
                {
                    case Value.Type.Number:
                        // Unparseable numbers fall back to 0, and unparseable bools to false.
                        if (!float.TryParse(defaultVariable.value, out var f))
                        {
                            f = 0.0f;
                        }
                        value = f;
                        break;
                    case Value.Type.String:
                        value = defaultVariable.value;
                        break;
                    case Value.Type.Bool:
                        if (!bool.TryParse(defaultVariable.value, out var b))
                        {
                            b = false;
                        }
                        value = b;
                        break;
                    // Defaults typed as a variable reference are logged and skipped; undefined
                    // enum values throw below.
                    case Value.Type.Variable:
                        Debug.LogErrorFormat("Can't set variable {0} to {1}: You can't set a default variable to be another variable, because it may not have been initialised yet.", defaultVariable.name, defaultVariable.value);
                        continue;
                    case Value.Type.Null:
                        value = null;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                var v = new Value(value);

                // Store these in the variable list.
                SetValue("$" + defaultVariable.name, v);
            }
        }

        public override void SetValue(string variableName, Yarn.Value value)
        {
            // The dictionary keeps the value as given, while GameManager gets an integer from
            // Mathf.RoundToInt, which rounds halves to even: 3.5 becomes 4 and 2.5 becomes 2.
            variables[variableName] = new Value(value);

            switch (variableName)
            {
                case "$faith":
                    GameManager.Instance.faith = Mathf.RoundToInt(variables[variableName].AsNumber);
                    break;
                case "$bruises":
                    GameManager.Instance.bruises = Mathf.RoundToInt(variables[variableName].AsNumber);
                    break;
                case "$hungerdel":
                    GameManager.Instance.hunger = Mathf.RoundToInt(variables[variableName].AsNumber);
                    break;
                case "$hungerbar":
                    GameManager.Instance.hungerBarrett = Mathf.RoundToInt(variables[variableName].AsNumber);
                    break;
                case "$moralebar":
                    GameManager.Instance.morale = Mathf.RoundToInt(variables[variableName].AsNumber);
                    break;
            }
        }

        public override Value GetValue(string variableName)
        {
            // Names match with the "$" prefix, as in SetValue. Any other name is read from the
            // dictionary.
            switch (variableName)
            {
                // For mirrored names the dictionary entry is ignored, so Yarn always sees the
                // current GameManager value, including any clamping done elsewhere.
                case "$faith":
                    return new Value(GameManager.Instance.faith);
                case "$bruises":
                    return new Value(GameManager.Instance.bruises);
                case "$hungerdel":
                    return new Value(GameManager.Instance.hunger);
                case "$hungerbar":
                    return new Value(GameManager.Instance.hungerBarrett);
                case "$moralebar":
                    return new Value(GameManager.Instance.morale);
                default:
                    if (variables.ContainsKey(variableName)) return variables[variableName];
                    break;
            }

            // We don't have a variable with this name.
            return Value.NULL;
        }

        public override void Clear()
        {
            // Only the dictionary is emptied; the GameManager stats keep their values.
            variables.Clear();
        }

        internal void Update()
        {
            // The view shows dictionary entries, so a mirrored stat can show a value that differs
            // from the live GameManager field.
            if (debugTextView != null) {
            var text = new StringBuilder();

            foreach (var kvp in variables) {
                string value;

                switch (kvp.Value.type) {
                case Value.Type.Bool:
                    value = kvp.Value.AsBool.ToString();
                    break;

                case Value.Type.Null:
                    value = "null";
                    break;

                case Value.Type.Number:
                    value = kvp.Value.AsNumber.ToString();
                    break;

                case Value.Type.String:
                    value = '"' + kvp.Value.AsString + '"';
                    break;

                default:
                    value = "<unknown>";
                    break;
            }

            text.AppendLine($"{kvp.Key} = {value}");
            }

            debugTextView.text = text.ToString();
            debugTextView.SetAllDirty();
        }
    }

    /// <summary>
    /// Enumeration yields only dictionary entries, not the live GameManager values.
    /// </summary>
    IEnumerator<KeyValuePair<string, Value>> IEnumerable<KeyValuePair<string, Value>>.GetEnumerator()
    {
        return variables.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return variables.GetEnumerator();
    }
    }
}
