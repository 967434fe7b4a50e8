/// <summary>
/// 分享方式:ShareContent 把分享按钮的点击交给当前选中的方式(发给好友、朋友圈、保存二维码、复制链接)。
/// </summary>
public interface IShareListener
{
    void OnShare();
}
