/// <summary>
/// DB の定義値の名前空間。ScrollPerspectiveScaler が using しているが、いま使う型はない。
/// </summary>
namespace DBDefine
{
}
