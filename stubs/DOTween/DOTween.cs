// A stand-in for the DOTween tweening library, which no registry serves here: src/ZenvirixCMS.cs
// imports these namespaces and calls nothing in them.
namespace DG { }
namespace DG.Tweening { }
namespace DG.Tweening.Core { }
