// Stand-in for namespaces that src/ imports and uses nothing from (Unity engine, Febucci Text Animator).
namespace UnityEngine.Animations { internal class Empty { } }
namespace UnityEngine.Windows { internal class Empty { } }
namespace Febucci.UI.Core { internal class Empty { } }
