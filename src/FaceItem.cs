/*
 * Holds one expression's target blend-shape weights for the face mesh and, in cartoon style, the
 * eyebrow mesh. It also keeps the weights captured before a blend. getNowFace records the meshes'
 * current weights and AcceptFace lerps from them to the targets, so each blend calls getNowFace
 * first. A channel's list position is used directly as the blend-shape index.
 */
using System.Collections.Generic;
using UnityEngine;

public class FaceItem
{
    public int id;
    public string name;
    public string type;
    public SkinnedMeshRenderer skinMesh;
    public SkinnedMeshRenderer eyebrowMesh;
    public List<float> shapeWeight = new List<float>();
    public List<float> tempWeight = new List<float>();
    public List<float> shape2Weight = new List<float>();
    public List<float> temp2Weight = new List<float>();

    public void AcceptFace(float vaule)
    {
        for (int i = 0; i < this.shapeWeight.Count; i++)
        {
            // Channels with a target of 0 are left alone unless the type is "phiz". Other
            // expressions change only the shapes they set, while "phiz" ones also drive unused
            // channels back to 0.
            if ((this.shapeWeight[i] != 0f) || (this.type == "phiz"))
            {
                float weight = Mathf.Lerp(this.tempWeight[i], this.shapeWeight[i], vaule);
                this.skinMesh.SetBlendShapeWeight(i, weight);
            }
        }
        if (ServerData.style == BodyType.cartoon)
        {
            for (int j = 0; j < this.shape2Weight.Count; j++)
            {
                if ((this.shape2Weight[j] != 0f) || (this.type == "phiz"))
                {
                    this.eyebrowMesh.SetBlendShapeWeight(j, Mathf.Lerp(this.temp2Weight[j], this.shape2Weight[j], vaule));
                }
            }
        }
    }

    public void getNowFace()
    {
        for (int i = 0; i < this.tempWeight.Count; i++)
        {
            this.tempWeight[i] = this.skinMesh.GetBlendShapeWeight(i);
        }
        if (ServerData.style == BodyType.cartoon)
        {
            for (int j = 0; j < this.temp2Weight.Count; j++)
            {
                this.temp2Weight[j] = this.eyebrowMesh.GetBlendShapeWeight(j);
            }
        }
    }
}
