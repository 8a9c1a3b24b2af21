/*
 * Hierarchy helpers: deep child search by name, scene-root containers, the ragdoll switch of a
 * body's child rigidbodies, and the vehicle that owns a transform.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public static class BasicFunctions
    {
        // Depth-first search of everything below root (root itself excluded); null when absent.
        public static Transform GetTransformInChildsByName(Transform root, string name)
        {
            if (!root)
            {
                return null;
            }

            foreach (Transform child in root)
            {
                if (child.name == name)
                {
                    return child;
                }

                Transform found = GetTransformInChildsByName(child, name);
                if (found)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject CreateContainerIfNotExists(string name)
        {
            GameObject container = GameObject.Find(name);
            if (!container)
            {
                container = new GameObject(name);
            }
            return container;
        }

        // Ragdoll off: every rigidbody below root follows the animation (kinematic).
        public static void DesactivateChildsRigidBody(Transform root)
        {
            SetChildsKinematic(root, true);
        }

        // Ragdoll on: every rigidbody below root is simulated.
        public static void ActivateChildsRigidBody(Transform root)
        {
            SetChildsKinematic(root, false);
        }

        static void SetChildsKinematic(Transform root, bool kinematic)
        {
            foreach (Transform child in root)
            {
                Rigidbody body = child.GetComponent<Rigidbody>();
                if (body)
                {
                    body.isKinematic = kinematic;
                }
                SetChildsKinematic(child, kinematic);
            }
        }

        // The first GenericVehicle on t or one of its parents, or null.
        public static GenericVehicle GetParentGenericVehicle(Transform t)
        {
            for (; t; t = t.parent)
            {
                GenericVehicle vehicle = t.GetComponent<GenericVehicle>();
                if (vehicle)
                {
                    return vehicle;
                }
            }
            return null;
        }
    }
}
