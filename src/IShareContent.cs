/// <summary>
/// 分享界面的一个标签页(TabShareImages、TabShareQrcode、TabShareUrl),只作标记。
/// </summary>
public interface IShareContent
{
}
