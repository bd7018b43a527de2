/// <summary>
/// 通信パラメータの名前空間。YushabuFriendData・StillNode などが using しているが、いま使う型はない。
/// </summary>
namespace DBParam
{
}
