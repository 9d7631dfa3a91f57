// Stand-ins for namespaces the scripts import but use nothing from. A namespace with no type in it does not
// exist for the compiler, so each holds one small placeholder type (unused by the game).
namespace UnityEngine.Audio { public sealed class AudioNamespacePlaceholder { } }
namespace UnityEngine.U2D { public sealed class U2DNamespacePlaceholder { } }
namespace UnityEngine.TextCore { public sealed class TextCoreNamespacePlaceholder { } }
namespace DG.Tweening { public sealed class TweeningNamespacePlaceholder { } }
namespace Google { public sealed class GoogleNamespacePlaceholder { } }
namespace Google.Impl { public sealed class GoogleImplNamespacePlaceholder { } }
namespace Google.MiniJSON { public sealed class MiniJsonNamespacePlaceholder { } }
namespace Firebase { public sealed class FirebaseNamespacePlaceholder { } }
namespace AOT { public sealed class AotNamespacePlaceholder { } }
namespace Nettle { public sealed class NettleNamespacePlaceholder { } }
namespace Buff { public sealed class BuffNamespacePlaceholder { } }
namespace AlsaVo.Data { public sealed class AlsaVoDataNamespacePlaceholder { } }
