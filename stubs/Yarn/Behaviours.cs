// Stand-in for Yarn Spinner's Unity integration (Yarn.Unity): the YarnCommand attribute and the
// base classes for variable storage and dialogue UI. Written for this project; not Yarn Spinner's code.
using System;
using UnityEngine;

namespace Yarn.Unity
{
    /// <summary>Marks a method that a Yarn command &lt;&lt;commandName ObjectName args...&gt;&gt; calls.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class YarnCommandAttribute : Attribute
    {
        internal readonly string commandName;

        public YarnCommandAttribute(string commandName)
        {
            this.commandName = commandName;
        }
    }

    /// <summary>Where the DialogueRunner keeps the dialogue's variables (names start with "$").</summary>
    public abstract class VariableStorageBehaviour : MonoBehaviour
    {
        public abstract void SetValue(string variableName, Value value);
        public abstract Value GetValue(string variableName);
        public abstract void ResetToDefaults();
        public abstract void Clear();
    }

    /// <summary>Shows the DialogueRunner's lines; it calls onLineComplete when a line is done.</summary>
    public abstract class DialogueUIBehaviour : MonoBehaviour
    {
        public abstract void RunLine(string text, Action onLineComplete);

        /// <summary>Called when a node has run to its end.</summary>
        public virtual void DialogueComplete() { }
    }
}
