/*
 * Scene singleton with one inspector-serialized flag, _useMasterDataMock, and no other members.
 */
using System.Linq.Expressions;
using QuaviRex.DataModel.Master;
using UnityEngine;

public class MasterDataManager : SingletonMono<MasterDataManager>
{
    /// <summary>
    /// マスタデータ通信代わりのモック 実データが取れるまでの暫定措置
    /// </summary>
    [SerializeField]
    private bool _useMasterDataMock;
}
