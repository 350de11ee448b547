/*
 * Fires one weapon module during an on-screen fight. Shoot arms the shot and fixes whether it will
 * hit, and Update fires it after a random delay of up to half a second by spawning the bullet with
 * a Fight_Projectile.
 */
using UnityEngine;

public class Fight_Shooter : MonoBehaviour
{
    public ShipModule shipModule;
    bool setToShoot;
    private float delay;
    FightZone targetZone;
    private bool willHit;

    public void Shoot(FightZone zone)
    {
        if (shipModule.BulletPrefab==null)
        {
            return;
        }
        setToShoot = true;
        delay =UnityEngine.Random.Range(0f,0.5f);
        targetZone = zone;
        // Hit or miss is fixed here from the shared seed, and then the seed advances. This makes
        // the order of Shoot calls decide which shooter gets which value: a seed of 0.47 against a
        // Precision of 0.6 hits.
        willHit = FightManager.FIGHT_SEED_INDEXED < shipModule.Precision;

        FightManager.MoveFightSeedToNextIndex();


    }


    private void doShoot()
    {

        GameObject go = Instantiate(shipModule.BulletPrefab, transform.position, Quaternion.identity);

        if (transform.lossyScale.x < 0)
        {
            go.transform.localScale = new Vector3(-go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z);
        }

        go.AddComponent<Fight_Projectile>().GoTo(targetZone, shipModule, willHit);

        SoundManager.Instance.PlaySound(shipModule.Sound);

        setToShoot = false;
    }


    private void Update()
    {
        if (setToShoot)
        {
            delay = delay - Time.deltaTime;
            if (delay<0)
            {
                doShoot();
                
            }
        }
    }
}
