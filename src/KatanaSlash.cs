/*
 * Deflects bullets that were not fired by the player when they enter the slash trigger.
 */
using UnityEngine;

public class KatanaSlash : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {

        BulletBase bullet = other.GetComponent<BulletBase>();
        if (bullet != null && !bullet.WeaponFire.Equals("Player"))
        {
            // The velocity is turned by 90 to 269 degrees about Z, with a random sign, so the
            // bullet is sent roughly back the way it came.
            int rotAngleZ = Random.Range(90, 270);

            if (Random.Range(0, 1000) > 500)
            {
                rotAngleZ = -rotAngleZ;
            }
            AudioManager.Instance.PlayRicochetSound(RicochetType.KATANA);

            bullet.rigidbody.velocity = Quaternion.AngleAxis(rotAngleZ, Vector3.forward) * bullet.rigidbody.velocity;

        }
    }


    public void OnEffectFinish()
    {
        gameObject.SetActive(false);
    }
}
