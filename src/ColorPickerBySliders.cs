/*
 * Rebuilds an opaque color every frame, using the three slider values directly as red, green and
 * blue from 0 to 1.
 */
using UnityEngine;

public class ColorPickerBySliders : MonoBehaviour{

	public Color color;
	public UnityEngine.UI.Slider redSlider ;
	public UnityEngine.UI.Slider greenSlider ;
	public UnityEngine.UI.Slider blueSlider ;

	public void Update() 
	{	
			color = new Color(redSlider.value,greenSlider.value,blueSlider.value);
	}
}
