// Stand-in, compiled together with src/: the scripts name these namespaces in a using, and call nothing of them.
namespace TMPro { }
namespace DG.Tweening { }
