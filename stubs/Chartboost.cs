// Stand-in for the Chartboost ads plugin: no ad is shown; an impression counts as showing only when
// the host or a test marks it.
namespace Chartboost {

	public static class CBBinding {
		public static bool impressionShowing;
		public static bool isImpressionVisible() { return impressionShowing; }
	}
}
