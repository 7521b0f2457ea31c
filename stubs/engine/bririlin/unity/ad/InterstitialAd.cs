// SCAFFOLD
namespace bririlin.unity.ad
{
	public class InterstitialAd { }
}
