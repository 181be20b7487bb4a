// Stand-in for namespaces that src files import and use nothing from: UnityEngine.UI, UnityEngine.SocialPlatforms(.Impl), TextMesh Pro (TMPro) and the Spine runtime (Spine).
// A namespace without a type does not reach a referencing assembly, so each holds one internal marker type.
namespace UnityEngine.UI { class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms { class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms.Impl { class NamespaceMarker { } }
namespace TMPro { class NamespaceMarker { } }
namespace Spine { class NamespaceMarker { } }
