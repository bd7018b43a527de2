/// <summary>
/// WebApi の応答の名前空間。DummyDataLoader が using しているが、いま使う型はない。
/// </summary>
namespace WebApiResponse
{
}
