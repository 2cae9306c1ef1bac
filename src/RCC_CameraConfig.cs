/*
 * Sizes the follow camera's distance and height from the vehicle's rendered bounds, copies them to
 * the scene's RCC_Camera when SetCameraSettings is called, and flags game over two seconds after a
 * water trigger is hit.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Camera Config")]
public class RCC_CameraConfig : MonoBehaviour
{
    private Bounds combinedBounds;
    public bool automatic = true;
    public float distance = 10f;
    public float height = 5f;

    // Calculate bounds
    private void Awake()
    {
        if (automatic)
        {
            var parentRotation = transform.rotation;
            // Zeroing rotation first keeps the world-space bounds aligned with the vehicle's own
            // axes, so size.z is its length; rotation is restored afterwards.
            transform.rotation = Quaternion.identity;
            combinedBounds = GetComponentInChildren<Renderer>().bounds;
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                // Particle renderers are skipped so effects don't inflate the size.
                if (renderer != GetComponent<Renderer>() && renderer.GetComponent<ParticleSystem>() == null)
                {
                    combinedBounds.Encapsulate(renderer.bounds);
                }
            }
            transform.rotation = parentRotation;
            // Example: a 4-unit-long vehicle gives distance 4.4 and height 1.4.
            distance = combinedBounds.size.z * 1.1f;
            height = combinedBounds.size.z * 0.35f;
        }
    }
    
    // Set pivot distances
    public void SetCameraSettings()
    {
        RCC_Camera RCCMainCam = FindObjectOfType<RCC_Camera>();
        if (!RCCMainCam) return;
        
        RCCMainCam.distance = distance;
        RCCMainCam.height = height;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "Water")
        {
            Camera.main.GetComponent<RCC_Camera>().enabled = false;
            // Disables camera follow immediately, then sets the game-over flag after two seconds.
            Invoke("GameOver", 2);
        }
    }
    
    private void GameOver()
    {
        UIManager.instance.gameOver = true;
    }
}
