using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class propPlacementManager : MonoBehaviour {

    public List<Transform> gameobjectTransforms;
    public List<float> yOffsets;
    public List<float> angles;
    public bool alignWithNormals;
    [Range(0,1)]
    public float alignmentForce = 1;

    /// <summary>
    /// Rebuilds both lists so entry i always matches gameobjectTransforms[i]. UpdatePositions
    /// indexes them that way, so run this after the transform list changes.
    /// </summary>
    public void UpdateOffsetsAndAngles()
    {
        yOffsets.Clear();
        angles.Clear();

        for (int i = 0; i < gameobjectTransforms.Count; i++)
        {
            // The ray starts 20 units above the prop and records the first collider it meets going
            // down.
            Vector3 rayStart = new Vector3(gameobjectTransforms[i].position.x, gameobjectTransforms[i].position.y + 20f, gameobjectTransforms[i].position.z);

            RaycastHit rayHit = new RaycastHit();

            if (Physics.Raycast(rayStart, Vector3.down, out rayHit))
            {
                //Get offset from trees height to terrains height 
                yOffsets.Add(gameobjectTransforms[i].position.y - rayHit.point.y);

                //The directional vector from the tree to the surface normal of the tree
                Vector3 directionalVector = Vector3.Cross(rayHit.normal, Vector3.forward);
                // The cross product is zero when the normal is parallel to forward, so up is used
                // instead.
                if (directionalVector.magnitude == 0)
                {
                    directionalVector = Vector3.Cross(rayHit.normal, Vector3.up);
                }

                //calculate angle from tree to terrains surface normal
                float angle = Vector3.Angle(Vector3.right, directionalVector);

                //angle to align to is "negative" if it is turned in the opposite direction of the normal
                if (directionalVector.y < 0)
                {
                    angle = -angle;
                }

                angles.Add(angle);
            }
            else
            {
                // A miss still adds entries so the indices stay aligned.
                yOffsets.Add(0);
                angles.Add(0);
            }
        }
    }

    public void UpdatePositions()
    {
        for (int i = 0; i < gameobjectTransforms.Count; i++)
        {
            Vector3 rayStart = new Vector3(gameobjectTransforms[i].position.x, gameobjectTransforms[i].position.y + 20f, gameobjectTransforms[i].position.z);

            RaycastHit rayHit = new RaycastHit();

            // On a miss the prop and its stored angle are left unchanged.
            if (Physics.Raycast(rayStart, Vector3.down, out rayHit))
            {
                //move vertically to match terrain height (plus offset)
                Vector3 newPosition = new Vector3(gameobjectTransforms[i].position.x, rayHit.point.y + yOffsets[i], gameobjectTransforms[i].position.z);

                gameobjectTransforms[i].position = newPosition;

                if (alignWithNormals)
                {
                    //Get direction vector
                    Vector3 directionalVector = Vector3.Cross(rayHit.normal, Vector3.forward);
                    if (directionalVector.magnitude == 0)
                    {
                        directionalVector = Vector3.Cross(rayHit.normal, Vector3.up);
                    }

                    float angle = Vector3.Angle(Vector3.right, directionalVector);

                    //angle to align to is "negative" if it is turned in the opposite direction of the normal
                    if (directionalVector.y < 0)
                    {
                        angle = -angle;
                    }

                    //align to normals of terrain
                    //Rotate child gameObjects on world z
                    gameobjectTransforms[i].Rotate(new Vector3(0, 0, (angle - angles[i]) * alignmentForce), Space.World);

                    angles[i] = angle;
                }
            }
        }
    }
}
