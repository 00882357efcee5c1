// Stand-ins for plug-in namespaces that src/ imports and calls nothing from (plain stand-ins:
// each holds one internal empty class only so that the namespace exists for the using directives).
namespace DG.Tweening { internal static class NamespaceMarker { } }

namespace CnControls { internal static class NamespaceMarker { } }

namespace deVoid.UIFramework { internal static class NamespaceMarker { } }

namespace UnityEngine.Monetization { internal static class NamespaceMarker { } }

namespace SA.Unity.Plugins { internal static class NamespaceMarker { } }
