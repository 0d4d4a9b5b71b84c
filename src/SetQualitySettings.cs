using UnityEngine;

public class SetQualitySettings : MonoBehaviour 
{
    void Start()
    {
        // Buscamos y desactivamos la luz
        GameObject go = GameObject.Find("LightMobile");
        if (go != null)
            go.SetActive(false);

        // Buscamos el nombre del nivel de calidad "Unstoppable", y se lo ponemos
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            if (QualitySettings.names[i] == "Unstoppable")
                QualitySettings.SetQualityLevel(i);
        }
    }
}
