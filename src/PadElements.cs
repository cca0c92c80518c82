/*
 * Drives the pad's gauge shaders from the launcher's value and initialises the pad door and
 * reactor. Initialise must run first: it caches the _Value property ID, creates the shared
 * property block, registers PadValueChange as the launcher's callback and zeroes the gauges.
 */
using UnityEngine;

public class PadElements : MonoBehaviour
{
    public bool activateReactor;

    public Renderer[] GaugesRenderers;

    public PadDoor PadDoor;
    public PadHyperJumpReactor PadHyperJumpReactor;
    
    public delegate void OnPadValueChange(float percent);

    private int m_valueID;

    private MaterialPropertyBlock materialPropertyBlock;
    
    public void Initialise(Player player)
    {
        m_valueID = Shader.PropertyToID("_Value");
        player.Launcher.PadValueChange = PadValueChange;
        materialPropertyBlock = new MaterialPropertyBlock();
        PadValueChange(0f);
        
        PadDoor.Initialise();
        PadHyperJumpReactor.Initialise();
    }

    public void PadValueChange(float percent)
    {
        for (int i = 0; i < GaugesRenderers.Length; i++)
        {
            // Reading each renderer's block first keeps its other per-renderer values while only
            // _Value is replaced.
            GaugesRenderers[i].GetPropertyBlock(materialPropertyBlock);
            materialPropertyBlock.SetFloat(m_valueID, percent);
            GaugesRenderers[i].SetPropertyBlock(materialPropertyBlock);
        }  
    }
}
