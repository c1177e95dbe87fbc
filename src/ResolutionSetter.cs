using UnityEngine;

namespace LANNOLIX.Letterboxing
{
	public class ResolutionSetter : MonoBehaviour
	{
	    public int subHdHeight;

	    private void Start()
	    {
	        // Used to make sure that things are setting in the correct order.
	        // Otherwise there tend to be null reference exception issues.
	        Debug.Log("ResolutionSetter.Start()");
	    }

	    /// <summary>
	    /// Reports the resolution captured in ResolutionSettings with hdWidth by subHdHeight as the
	    /// new resolution.
	    /// </summary>
	    public override string ToString()
	    {
	        return string.Format("[ResoluitonSetter Original Resolution:{0}x{1}\n", ResolutionSettings.originalWidth, ResolutionSettings.originalHeight)
	            + string.Format("New Resolution{0}x{1}\n", ResolutionSettings.hdWidth, subHdHeight)
	            + string.Format("Downscale Ratio:{0}]", ResolutionSettings.ratio);
	    }
	}
}
