// Stand-in for the DG.Tweening package: the scripts import the namespace and call nothing in it.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
