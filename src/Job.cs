/*
 * A tech asset that also carries a colour linked to the job.
 */
using UnityEngine;

[CreateAssetMenu (fileName =  "Job" , menuName="GameData/Job" , order=1 )]
public class Job : Tech {

 	public Color AssociatedColor;

}
