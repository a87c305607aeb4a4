/*
 * Flags a collider inside this trigger; each exit clears it until the next stay.
 */
using UnityEngine;

public class TestColider : MonoBehaviour
{
    public bool Somethinghere;


    void OnTriggerStay(Collider other)
    {
        if (other != null)
        {
            Somethinghere = true;
        }

    }

    void OnTriggerExit(Collider other)
    {
        Somethinghere = false;
    }
}
