/*
 * Moves one bullet toward a point near the target zone's fleet and decides what happens when it
 * arrives. A hit calls the zone's GetShotBy and removes the bullet, while a miss shows a miss
 * effect and keeps flying until LifeSpan removes it. Arrival is detected as the moment the
 * distance to the aim point starts to grow.
 */
using UnityEngine;

public class Fight_Projectile : MonoBehaviour
{

    private FightZone target;
    private Vector3 targetPos;
    Rigidbody2D rb;
    private float minDistance;
    private ShipModule shipModule;
    private bool willHit;
    private bool hasHit;

    public void GoTo(FightZone t,ShipModule module,bool hit = true)
    {
        shipModule = module;
        target = t;
        // The aim point is the fleet's position plus a random offset of up to one unit, so bullets
        // spread around the target.
        targetPos = t.fleetGO.transform.position + UTILS.zeroZ(UnityEngine.Random.insideUnitCircle) ;
        rb = gameObject.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.velocity = (targetPos - transform.position).normalized*shipModule.BulletSpeed;
        minDistance = (targetPos - transform.position).magnitude;

        if (hit == false)
        {
            gameObject.AddComponent<LifeSpan>().LifeTime = 4.0f;
        }

        willHit = hit;
        

        

    }


    private void Update()
    {

        if (hasHit)
        {
            return;
        }

        if ((targetPos - transform.position).magnitude > minDistance)
        {
            if (willHit)
            {
                die();
            }
            else
            {
                // Setting hasHit stops later Update work, so a missed bullet spawns MissFX once
                // and then drifts on at its velocity.
                hasHit = true;
                Instantiate(FXBank.Instance.GetFXByName("MissFX"),transform.position,Quaternion.identity);
            }
            
        }
        else
        {
            minDistance = (targetPos - transform.position).magnitude;
        }

    }


    private void die()
    {
        if  (!willHit)
        {
            return;
        }
        if (shipModule.ExplosionPrefab != null)
        {
            
            GameObject explo = Instantiate(shipModule.ExplosionPrefab,transform.position,Quaternion.identity );
            explo.AddComponent<LifeSpan>();
        }
        
        target.GetShotBy(shipModule);
        Destroy(gameObject);
    }

}
