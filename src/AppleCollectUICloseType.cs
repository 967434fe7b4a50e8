/// <summary>
/// 收蛋类弹窗(EggCollectUI、RedPacketUI、RedPackeGratefulUI)关闭时交给 UIParams._closeHandler 的结果。
/// </summary>
public enum AppleCollectUICloseType
{
    sellSuccess,    //卖出成功
}
