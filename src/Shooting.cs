/*
 * Manages the held weapon. It picks up or swaps guns and ammo boxes with a camera raycast, fires
 * on a fire-rate timer, and reloads through a coroutine. Reserve rounds live in calibres, indexed
 * in parallel with calibresName, and each change ends in DisplayPatrons to update the UI. Use and
 * Reload run from input callbacks hooked in Start, while Update polls aim and fire. A running
 * reload blocks Update and any second reload until it clears itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooting : MonoBehaviour
{
    public Camera fpsCam;
    public Recoil CameraRecoil;

    public Gun gun;
    public Transform tableForWeapons;
    public Transform weaponPos;
    public float takeWeaponRange;

    public LayerMask weaponMask;
    public LayerMask ammoMask;
    public LayerMask hitMask;
    public LayerMask CurrentWeaponMask;

    /// <summary>
    /// Each index here matches the same row of calibres; a gun's or ammo box's caliber string must
    /// equal one of these names.
    /// </summary>
    public string[] calibresName = new string[3] { "12.7mm", "5.45mm", "9mm" };
    /// <summary>
    /// In each caliber row, column 0 is the magazine size and column 1 is the reserve carried.
    /// Reserve starts empty and is capped at three magazines on pickup.
    /// </summary>
    public int[,] calibres = new int[3, 2] { { 10, 0 }, { 60, 0 }, { 24, 0 } };
    public int currentPatrons;
    public int maxPatrons;

    /// <summary>
    /// This is non-null while a reload runs; ReloadCoroutine sets it back to null at its very end.
    /// </summary>
    Coroutine reloadCoroutine;

    void Start()
    {
        InputManager.instance.controls.Main.TakeWeapon.performed += x => Use();
        InputManager.instance.controls.Main.Reload.performed += x => Reload();
        DisplayPatrons();

        fpsCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        CameraRecoil = fpsCam.GetComponentInParent<Recoil>();
        tableForWeapons = GameObject.FindGameObjectWithTag("Weapons").transform;
    }

    void Update()
    {
        // Returning here means the player can neither aim nor fire until the reload finishes.
        if (reloadCoroutine != null) return;

        //Aiming
        if (gun) weaponPos.GetComponent<Animator>().SetFloat("Aim", InputManager.instance.controls.Main.Aim.ReadValue<float>());

        //Shooting
        if (gun && gun.currentPatrons > 0)
        {
            if ((InputManager.instance.controls.Main.Shoot.ReadValue<float>() > 0) && Time.time >= gun.timeToFire)
            {
                // With fireRate 10, shots are at least 0.1 seconds apart while Shoot is held.
                gun.timeToFire = Time.time + 1f / gun.fireRate;
                Shoot();
            }
        }
    }

    void Shoot()
    {
        //Shoot
        RaycastHit hit;

        // A hitscan ray from the camera centre, limited to the gun's range and the hit layers.
        if (Physics.Raycast(fpsCam.transform.position, fpsCam.transform.forward, out hit, gun.range, hitMask))
        {
            Target target = hit.transform.GetComponent<Target>();

            if (target != null)
            {
                target.TakeDamage(gun.damage);
            }

            if (hit.rigidbody != null)
            {
                // Pushes the object into the surface, opposite the hit normal.
                hit.rigidbody.AddForce(-hit.normal * gun.impactForce);
            }

            GameObject hitEffect = Instantiate(gun.impactEffect, hit.point, Quaternion.LookRotation(hit.normal));
            Destroy(hitEffect, 1f);
        }

        // Sound, animation, recoil and the spent round happen on every shot, hit or miss.
        AudioManager.instance.SFXPlay("Fire");
        gun.animator.SetTrigger("Fire");
        CameraRecoil.RecoilFire();
        gun.currentPatrons--;
        DisplayPatrons();
    }

    void Reload()
    {
        if (gun == null) return;
        // With no reserve for this caliber there is nothing to load.
        if (calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] == 0) return;
        // A magazine already at the caliber's magazine size needs no reload.
        if (gun.currentPatrons == calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0]) return;
        if (reloadCoroutine != null) return;

        reloadCoroutine = StartCoroutine(ReloadCoroutine());
    }

    IEnumerator ReloadCoroutine()
    {
        // The local copy makes the rounds land in the gun that started the reload, even if the
        // held gun is swapped during the wait.
        Gun gun = this.gun;
        gun.animator.SetTrigger("Reload");
        weaponPos.GetComponentInChildren<Animator>().SetTrigger("Reload");
        // Rounds move after reloadTime minus one second. A further one-second wait at the end
        // keeps the reload blocking, so it lasts reloadTime in total.
        yield return new WaitForSeconds(gun.reloadTime - 1);

        AudioManager.instance.SFXPlay("Reload");

        // For an empty gun, load a full magazine if the reserve covers it; otherwise load the
        // whole reserve.
        if (gun.currentPatrons == 0)
        {
            if (calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] >= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0])
            {
                gun.currentPatrons += calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0];
                calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] -= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0];
            }
            else if (calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] < calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0])
            {
                gun.currentPatrons += calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1];
                calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] -= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1];
            }
        }
        else
        {
            if (calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] >= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0])
            {
                // For a partly filled gun, take only the missing rounds. For example, magazine 24
                // with 10 loaded and 30 in reserve gives 24 loaded and 16 in reserve.
                calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] -= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0] - gun.currentPatrons;
                gun.currentPatrons += calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0] - gun.currentPatrons;
            }
            else if (calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] < calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0])
            {
                // This is negative when the reserve exceeds the missing rounds. With magazine 24,
                // 10 loaded and 20 in reserve, it gives -6, so 14 rounds move and 6 stay in
                // reserve. Otherwise the whole reserve moves.
                int remaining = calibres[System.Array.IndexOf(calibresName, gun.Caliber), 0] - calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] - gun.currentPatrons;

                if (remaining >= 0)
                {
                    gun.currentPatrons += calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1];
                    calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] -= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1];
                }
                else if (remaining < 0)
                {
                    gun.currentPatrons += calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] + remaining;
                    calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] -= calibres[System.Array.IndexOf(calibresName, gun.Caliber), 1] + remaining;
                }
            }
        }

        DisplayPatrons();
        yield return new WaitForSeconds(1);
        reloadCoroutine = null;
    }

    void Use()
    {
        RaycastHit hitWeapon;
        RaycastHit hitAmmo;

        // Weapons are checked before ammo; a miss on both still refreshes the display.
        if (Physics.Raycast(fpsCam.transform.position, fpsCam.transform.forward, out hitWeapon, takeWeaponRange, weaponMask))
        {
            if (gun == null)
            {
                // On pickup, the gun's collider and physics are switched off, its animator is
                // switched on, and it snaps to zero local position and rotation under weaponPos.
                gun = hitWeapon.transform.GetComponent<Gun>();
                gun.GetComponent<Collider>().enabled = false;
                gun.rb.isKinematic = true;
                gun.animator.enabled = true;
                gun.transform.SetParent(weaponPos.transform, false);
                gun.transform.localPosition = Vector3.zero;
                gun.transform.localRotation = Quaternion.Euler(Vector3.zero);
                gun.gameObject.layer = 14;
            }
            else
            {
                // On a swap, the held gun is dropped into the picked gun's place under
                // tableForWeapons, then the picked gun is equipped the same way.
                gun.rb.isKinematic = false;
                gun.animator.enabled = false;

                gun.transform.SetParent(tableForWeapons);
                gun.transform.position = hitWeapon.transform.position;
                gun.transform.rotation = hitWeapon.transform.rotation;
                gun.gameObject.layer = 9;
                gun.GetComponent<Collider>().enabled = true;

                gun = null;

                gun = hitWeapon.transform.GetComponent<Gun>();
                gun.rb.isKinematic = true;
                gun.animator.enabled = true;
                gun.GetComponent<Collider>().enabled = false;
                gun.transform.SetParent(weaponPos.transform, false);
                gun.transform.localPosition = Vector3.zero;
                gun.transform.localRotation = Quaternion.Euler(Vector3.zero);
                gun.gameObject.layer = 14;
            }
        }
        else if (Physics.Raycast(fpsCam.transform.position, fpsCam.transform.forward, out hitAmmo, takeWeaponRange, ammoMask))
        {
            Ammo ammo = hitAmmo.transform.GetComponent<Ammo>();

            if (ammo != null)
            {
                for (int i = 0; i < calibresName.Length; i++)
                {
                    if(calibresName[i] == ammo.CaliberName)
                    {
                        // If the reserve is already at three magazines, this returns at once and
                        // skips the display refresh.
                        if(calibres[i, 1] == calibres[i, 0] * 3)
                        {
                            return;
                        }

                        // Adds one magazine, or tops up to three magazines if that would
                        // overshoot. For example, 9mm with 24 per magazine and 60 in reserve ends
                        // at 72.
                        if (calibres[i, 1] <= calibres[i, 0] * 2)
                        {
                            calibres[i, 1] += calibres[i, 0];
                        }
                        else if(calibres[i, 1] > calibres[i, 0] * 2)
                        {
                            calibres[i, 1] += calibres[i, 0] * 3 - calibres[i, 1];
                        }
                    }
                }
            }
        }

        DisplayPatrons();
    }

    public void DisplayPatrons()
    {
        if (gun == null) { UIManager.instance.DisplayAmmo(0, 0); return; }

        for (int i = 0; i < calibresName.Length; i++)
        {
            if (calibresName[i] == gun.Caliber)
            {
                // The second number shown is the reserve for the gun's caliber, not the gun's own
                // capacity.
                maxPatrons = calibres[i, 1];
            }
        }

        currentPatrons = gun.currentPatrons;
        UIManager.instance.DisplayAmmo(currentPatrons, maxPatrons);
    }
}
