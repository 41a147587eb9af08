// Stand-in for Yarn Spinner's DialogueRunner (Yarn.Unity), written for this project; not Yarn Spinner's code.
// There is no Yarn compiler: it reads yarnScripts as text and runs one node at a time, as a coroutine,
// over this plain subset of Yarn:
//  - nodes: "title: NAME" (other header lines are ignored), "---", body lines, "==="; blank lines and
//    lines starting with "//" are skipped;
//  - <<set $name to VALUE>>: variableStorage.SetValue("$name", value), VALUE a number, true/false or a
//    "quoted string";
//  - <<fn("arg", 2)>> where fn was added by AddFunction: fn is called with those arguments as Values;
//  - <<name arg1 arg2 ...>>: the handler added under name gets [arg1, arg2, ...]; else the active
//    GameObject named arg1 gets the call on its component's method marked [YarnCommand("name")], with
//    arg2... converted to the parameter types (string, float, int, bool); neither: LogError, go on;
//  - any other line is a line of dialogue: {$name} becomes variableStorage.GetValue("$name").AsString and
//    {fn("arg")} the added function's result as a string; the line goes to dialogueUI.RunLine and the
//    runner waits, a frame at a time, until that line's onLineComplete is called;
//  - at the node's end: IsDialogueRunning false, CurrentNodeName null, then dialogueUI.DialogueComplete().
// A command or function that throws is logged with LogError and the node goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Yarn.Unity
{
    /// <summary>A command added with AddCommandHandler; it gets the words after the command's name.</summary>
    public delegate void CommandHandler(string[] parameters);

    public class DialogueRunner : MonoBehaviour
    {
        /// <summary>Yarn source texts, searched in order for a node's title.</summary>
        public string[] yarnScripts;
        public VariableStorageBehaviour variableStorage;
        public DialogueUIBehaviour dialogueUI;
        public string startNode = "Start";
        /// <summary>When true, Start starts startNode.</summary>
        public bool startAutomatically = true;

        /// <summary>The node that is running; null when none is.</summary>
        public string CurrentNodeName { get; private set; }
        public bool IsDialogueRunning { get; private set; }

        class AddedFunction
        {
            public ReturningFunction returning;
            public Function plain;
        }

        readonly Dictionary<string, CommandHandler> commandHandlers = new Dictionary<string, CommandHandler>();
        readonly Dictionary<string, AddedFunction> functions = new Dictionary<string, AddedFunction>();

        // Each StartDialogue starts a new run; a run whose id is no longer runId has been replaced and does nothing more.
        int runId;

        static readonly Regex setPattern = new Regex(@"^set\s+(\$\w+)\s+to\s+(.+)$");
        static readonly Regex callPattern = new Regex(@"^(\w+)\s*\((.*)\)$");
        static readonly Regex variablePattern = new Regex(@"^\$\w+$");
        static readonly Regex placeholderPattern = new Regex(@"\{([^{}]*)\}");

        void Start()
        {
            if (startAutomatically) StartDialogue(startNode);
        }

        /// <summary>Adds (or replaces) the handler of &lt;&lt;commandName ...&gt;&gt;.</summary>
        public void AddCommandHandler(string commandName, CommandHandler handler)
        {
            commandHandlers[commandName] = handler;
        }

        /// <summary>Adds a function that returns a value.</summary>
        public void AddFunction(string name, int parameterCount, ReturningFunction implementation)
        {
            functions[name] = new AddedFunction { returning = implementation };
        }

        /// <summary>Adds a function that returns nothing.</summary>
        public void AddFunction(string name, int parameterCount, Function implementation)
        {
            functions[name] = new AddedFunction { plain = implementation };
        }

        /// <summary>
        /// Stops the dialogue that is running, if any, and runs the node in its place. An unknown node
        /// is logged and nothing changes.
        /// </summary>
        public void StartDialogue(string nodeName)
        {
            List<string> body = FindNode(nodeName);
            if (body == null)
            {
                Debug.LogError($"DialogueRunner: no node named \"{nodeName}\"");
                return;
            }
            // The run that was going sees that its id is no longer runId and stops.
            int id = ++runId;
            IsDialogueRunning = true;
            CurrentNodeName = nodeName;
            StartCoroutine(RunNode(body, id));
        }

        /// <summary>The body lines of the node of that title (trimmed, blank lines and comments left out), or null.</summary>
        List<string> FindNode(string nodeName)
        {
            foreach (string script in yarnScripts ?? new string[0])
            {
                if (script == null) continue;
                string title = null;
                List<string> body = null;
                foreach (string raw in script.Split('\n'))
                {
                    string line = raw.Trim();
                    if (body == null)
                    {
                        if (line.StartsWith("title:")) title = line.Substring("title:".Length).Trim();
                        else if (line == "---") body = new List<string>();
                    }
                    else if (line == "===")
                    {
                        if (title == nodeName) return body;
                        title = null;
                        body = null;
                    }
                    else if (line.Length > 0 && !line.StartsWith("//"))
                    {
                        body.Add(line);
                    }
                }
                if (body != null && title == nodeName) return body;
            }
            return null;
        }

        IEnumerator RunNode(List<string> body, int id)
        {
            foreach (string line in body)
            {
                if (line.StartsWith("<<") && line.EndsWith(">>") && line.Length >= 4)
                {
                    RunCommand(line.Substring(2, line.Length - 4).Trim());
                }
                else
                {
                    // This flag belongs to this line of this run only: a late or repeated call does nothing else.
                    bool lineComplete = false;
                    dialogueUI.RunLine(Substitute(line), () => lineComplete = true);
                    while (!lineComplete && id == runId) yield return null;
                }
                if (id != runId) yield break;
            }
            IsDialogueRunning = false;
            CurrentNodeName = null;
            dialogueUI.DialogueComplete();
        }

        void RunCommand(string command)
        {
            try
            {
                Dispatch(command);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError($"DialogueRunner: <<{command}>> failed: {e}");
            }
        }

        void Dispatch(string command)
        {
            Match set = setPattern.Match(command);
            if (set.Success)
            {
                variableStorage.SetValue(set.Groups[1].Value, ParseLiteral(set.Groups[2].Value));
                return;
            }
            if (TryCallFunction(command, out _)) return;

            string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) throw new FormatException("empty command");
            string name = words[0];
            string[] args = words.Skip(1).ToArray();

            if (commandHandlers.TryGetValue(name, out CommandHandler handler))
            {
                handler(args);
                return;
            }
            if (args.Length == 0)
            {
                Debug.LogError($"DialogueRunner: no command handler named \"{name}\"");
                return;
            }
            GameObject target = GameObject.Find(args[0]);
            if (target == null)
            {
                Debug.LogError($"DialogueRunner: <<{command}>>: no command handler named \"{name}\" and no active GameObject named \"{args[0]}\"");
                return;
            }
            string[] methodArgs = args.Skip(1).ToArray();
            foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = component.GetType()
                    .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.GetCustomAttributes<YarnCommandAttribute>().Any(a => a.commandName == name));
                if (method == null) continue;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length != methodArgs.Length)
                    throw new ArgumentException($"{component.GetType().Name}.{method.Name} takes {parameters.Length} argument(s), got {methodArgs.Length}");
                object[] converted = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++) converted[i] = ConvertArgument(methodArgs[i], parameters[i].ParameterType);
                method.Invoke(component, converted);
                return;
            }
            Debug.LogError($"DialogueRunner: <<{command}>>: \"{args[0]}\" has no component with a [YarnCommand(\"{name}\")] method");
        }

        static object ConvertArgument(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(float)) return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type == typeof(int)) return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(text);
            throw new ArgumentException($"a command can't take a {type.Name} parameter");
        }

        /// <summary>
        /// If expression is fn(args) and fn was added, calls it and gives its result (Value.NULL for a
        /// function that returns nothing); else false.
        /// </summary>
        bool TryCallFunction(string expression, out Value result)
        {
            result = null;
            Match call = callPattern.Match(expression);
            if (!call.Success || !functions.TryGetValue(call.Groups[1].Value, out AddedFunction function)) return false;

            Value[] args = SplitArguments(call.Groups[2].Value).Select(ParseLiteral).ToArray();
            if (function.returning != null)
            {
                result = new Value(function.returning(args));
            }
            else
            {
                function.plain(args);
                result = Value.NULL;
            }
            return true;
        }

        /// <summary>Splits on the commas that are outside double quotes; an empty list gives no arguments.</summary>
        static List<string> SplitArguments(string text)
        {
            var parts = new List<string>();
            if (text.Trim().Length == 0) return parts;
            bool quoted = false;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '"') quoted = !quoted;
                else if (text[i] == ',' && !quoted)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        /// <summary>A number, true/false or a "quoted string".</summary>
        static Value ParseLiteral(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return new Value(text.Substring(1, text.Length - 2));
            if (text == "true") return new Value(true);
            if (text == "false") return new Value(false);
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) return new Value(number);
            throw new FormatException($"{text} is not a number, true/false or a quoted string");
        }

        /// <summary>Replaces {$name} and {fn(args)} in a line of dialogue; other braces are left as they are.</summary>
        string Substitute(string line)
        {
            return placeholderPattern.Replace(line, match =>
            {
                string inner = match.Groups[1].Value.Trim();
                try
                {
                    if (variablePattern.IsMatch(inner)) return variableStorage.GetValue(inner).AsString;
                    if (TryCallFunction(inner, out Value result)) return result.AsString;
                }
                catch (Exception e)
                {
                    Debug.LogError($"DialogueRunner: {{{inner}}} in \"{line}\" failed: {e}");
                    return "";
                }
                return match.Value;
            });
        }
    }
}
