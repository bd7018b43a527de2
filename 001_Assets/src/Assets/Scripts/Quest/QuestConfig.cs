/*
 * QuestConfig is an empty class in this namespace with no members.
 */
namespace Assets.Scripts.Quest
{
    class QuestConfig
    {
    }
}
