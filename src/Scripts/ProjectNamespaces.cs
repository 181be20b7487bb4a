// Przestrzenie nazw, ktore pliki importuja, a z ktorych nic nie biora.
namespace MelroRio.SimpleAnimation { }
namespace GearsProtocol { }
namespace FSM_LIB { }
namespace EnumExtensions { }
namespace DialogSystem { }
namespace Assets._Core.BabelToolExt.Behaviours { }
namespace Data { }
