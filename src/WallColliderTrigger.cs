/*
 * Routes trigger entries by tag. Left and right bump colliders report a bump and a near miss and
 * place a particle. The player reports a wall collision to MainCylinderController.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class WallColliderTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("LeftBump"))
        {
            GameSceneController.current.BumpLeft();
            GameSceneController.current.AlmostHitObject();
            // The particle goes at the point on the bump collider's bounds nearest this trigger's
            // position, and this transform is passed along with it.
            AlmostHitVisualizationManager.current.PlaceAlmostHitParticle(other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position),transform);
        }
        else if (other.gameObject.CompareTag("RightBump"))
        {
            // Same handling as the left bump except for the direction reported.
            GameSceneController.current.BumpRight();
            GameSceneController.current.AlmostHitObject();
            AlmostHitVisualizationManager.current.PlaceAlmostHitParticle(other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position),transform);
        }

        else if (other.gameObject.CompareTag("Player"))
        {
            MainCylinderController.current.CollidedOnWall();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // AlmostHit exits return early. Every other exit reaches the end of the method.
        if (other.gameObject.CompareTag("AlmostHit"))
        {
            return;
        }
    }
}
