// Namespaces that the scripts name but take no type from: Unity's scene management and the Boo
// language library. A namespace with no type exists only inside this assembly.
namespace UnityEngine.SceneManagement {
}

namespace Boo.Lang {
}
