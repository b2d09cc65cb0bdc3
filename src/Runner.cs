using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class Runner : MonoBehaviour
{
    private List<PlayerAvatar> players= new List<PlayerAvatar>();
    public string[] roleNames;
    public Transform[] trans;
    // Start is called before the first frame update
    void Start()
    {
        // Players must exist before the binding loop below, which binds the i-th avatar to the
        // track named "danceTrack" followed by i. The lead is the dancer last chosen (DanceUI's
        // picker, or the winner of a cleared story or arcade run); she swaps places with whoever
        // stood first.
        string lead = PlayerSave.loadSetting("DefaultDancer", roleNames[0]);
        int leadSlot = Array.IndexOf(roleNames, lead);
        if (leadSlot > 0)
        {
            roleNames[leadSlot] = roleNames[0];
        }
        roleNames[0] = lead;
        CreatePerson();

        TimelineUnit timeline = TimelineHelper.AddTimeline(this.gameObject, "myTimeline");
        timeline.director.extrapolationMode = DirectorWrapMode.Loop;
        for (int i = 0; i < players.Count; i++)
        {
            // The timeline asset needs a track named danceTrack0, danceTrack1 and so on for every
            // role, or SetBinding throws KeyNotFoundException.
            timeline.SetBinding("danceTrack" + i, players[i].target.gameObject);
        }
        timeline.SetBinding("CinemaTrack", Camera.main.gameObject);
        timeline.Play();
    }

    void CreatePerson()
    {
        for (int i = 0; i < roleNames.Length; i++)
        {
            PlayerSave save = new PlayerSave(roleNames[i]);
            PlayerAvatar player = AvatarSystem.Instance.ShowPlayer(save, AvatarType.Dance);
            // trans must have at least as many entries as roleNames.
            player.target.position = trans[i].position;
            player.target.rotation = trans[i].rotation;
            StartCoroutine("randomFace", player);
            players.Add(player);
        }
    }

    IEnumerator randomFace(PlayerAvatar player)
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(2.8f, 5.0f));
            player.facesystem.makeFace(FaceType.Smile, 0.3f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(3.0f, 5.0f));
            // The integer overload excludes the maximum, so this picks an expression from 3 to 8.
            player.facesystem.makeFace(UnityEngine.Random.Range(3, 9), 0.3f);
        }
    }
}
