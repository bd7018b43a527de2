// Stand-in for LitJson (not served by the package registries): the interface of JsonData, named by the project's
// WrapperFactory delegate.
using System.Collections;

namespace LitJson
{
	public interface IJsonWrapper : IList, IDictionary
	{
	}
}
