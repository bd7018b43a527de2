/*
 * Plays the job change and job level-up animations built on SpriteStudio parts roots. Both public
 * methods go through runAnimation. It activates this object and the chosen controller, writes the
 * textures into the materials of its "job_change" child, sets an end handler and plays "anime_1".
 * When playback ends, the caller's callback runs and both objects are switched off again. Level-up
 * passes one texture as both before and after.
 */
using UnityEngine;

public class JobDirectionController : MonoBehaviour
{
    [SerializeField]
    GameObject m_jobChangeController;
    [SerializeField]
    GameObject m_jobLevelUpController;

    public void runJobChangeAnimation(Texture beforeJobTexture, Texture afterJobTexture, System.Action callback)
    {
        runAnimation(m_jobChangeController, "job_change", beforeJobTexture, afterJobTexture, callback);
    }

    public void runJobLevelUpAnimation(Texture charaStandTexture, System.Action callback)
    {
        // The level-up animation uses the same child name and slots as the job change, with one
        // texture in both.
        runAnimation(m_jobLevelUpController, "job_change", charaStandTexture, charaStandTexture, callback);
    }

    void runAnimation(GameObject controller, string childName, Texture beforeJobTexture, Texture afterJobTexture, System.Action callback)
    {
        this.gameObject.SetActive(true);
        controller.SetActive(true);
        Script_SpriteStudio_PartsRoot child = controller.transform.FindChild(childName).GetComponent<Script_SpriteStudio_PartsRoot>();

        // Materials 0 to 3 take the new texture and 4 to 7 the old one, so TableMaterial needs at
        // least 8 entries.
        setAnimationTextureChange(child, 0, 4, afterJobTexture);
        setAnimationTextureChange(child, 4, 4, beforeJobTexture);

        child.FunctionPlayEnd = delegate(GameObject ObjectControl)
        {
            // The caller's callback runs before this object and the controller are deactivated.
            callback();
            this.gameObject.SetActive(false);
            controller.SetActive(false);
            return true;
        };

        child.AnimationPlay(
            child.AnimationGetIndexNo("anime_1"),
            1,
            -1,
            0.0f,
            Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
            string.Empty,
            int.MinValue,
            string.Empty,
            int.MaxValue
            );
    }

    /// <summary>
    /// Sets range consecutive materials starting at index; index 4 and range 4 cover entries 4 to
    /// 7.
    /// </summary>
    void setAnimationTextureChange(Script_SpriteStudio_PartsRoot partsRoot, int index, int range, Texture texture)
    {
        for (int i = index; i < index + range; ++i)
        {
            partsRoot.TableMaterial[i].mainTexture = texture;
        }
    }
}
