/*
 * Twelve event kinds, numbered 0 to 11 in declaration order.
 */
namespace VELMENEX.DevKit
{
	public enum EventType
	{
		点击,
		关闭,
		曝光,
		没有广告,
		发放奖励,
		不发奖励,
		成功,
		失败,
		错误,
		取消,
		结束,
		统计
	}
}
