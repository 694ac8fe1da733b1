// Stand-in for DOTween: LevelModel.cs names the namespace DG.Tweening and uses nothing of it.
namespace DG.Tweening
{
}
