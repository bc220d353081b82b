/*
 * Animates an exSpriteBorder's height and alpha with coroutines timed by
 * Time.realtimeSinceStartup, so they keep running when Time.timeScale is zero. Play starts the
 * coroutines chosen by the scale, alpha and pingpongAnim flags, PlayReverse fades alpha back, and
 * Rewind stops them and snaps the values back to their start. Coroutines are started and stopped
 * by string name, which is what lets Rewind stop them from outside.
 */
using UnityEngine;
using System.Collections;

public class ExBorderAnimation : MonoBehaviour {
	public float animationTime = 0.5f;
	
	public float startHeight;
	public float endHeight;
	public float alphaStart;
	public float alphaEnd;
	public exSpriteBorder border;
	public bool scale;
	public bool alpha;
	public bool pingpongAnim;
	
	Color borderCol;
	
	void Start () {
		if (alpha)
			AlphaRewind();
	}
	
	public void Play()
	{
		if(!border.gameObject.activeInHierarchy)
			return;
		if (scale)
			StartCoroutine("ScaleTo");
		if (alpha){
			if (pingpongAnim)
				StartCoroutine("AlphaPingPong");
			else
				StartCoroutine("AlphaTo");
		}
	}
	
	public void PlayReverse()
	{
		if(!border.gameObject.activeInHierarchy)
			return;
		if (alpha)
			StartCoroutine("AlphaFrom");
	}
	
	public void Rewind()
	{
		if (scale){
			StopCoroutine("ScaleTo");
			border.height = startHeight;
		}
		if (alpha){
			if (pingpongAnim)
				StopCoroutine("AlphaPingPong");
			else
				StopCoroutine("AlphaTo");
			StopCoroutine("AlphaFrom");
			AlphaRewind();	
		}
	}
	
	public IEnumerator ScaleTo()
	{
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		
		do{
			// The first pass uses an elapsed time of 0, so the start value shows at once. With
			// animationTime 0.5 and 0.25 s gone, t is 0.5 and the height is halfway. Mathf.Lerp
			// clamps t, and the line after the loop sets the exact end value.
			border.height = Mathf.Lerp(startHeight, endHeight, (elapsedTime)/(animationTime));
			
			elapsedTime = Time.realtimeSinceStartup - startTime;
			yield return 0;
		}while(elapsedTime<animationTime);
		border.height = endHeight;
	}
	
	public IEnumerator AlphaTo()
	{
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		
		borderCol=border.color;
		do{
			borderCol.a = Mathf.Lerp(alphaStart, alphaEnd, (elapsedTime)/(animationTime));
			border.color = borderCol;
			
			elapsedTime = Time.realtimeSinceStartup - startTime;
			
			yield return 0;
		}while(elapsedTime<animationTime);
		borderCol.a = alphaEnd;
		border.color = borderCol;
	}
	
	public IEnumerator AlphaFrom()
	{
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		
		borderCol=border.color;
		do{
			borderCol.a = Mathf.Lerp(alphaEnd, alphaStart, (elapsedTime)/(animationTime));
			border.color = borderCol;
			
			elapsedTime = Time.realtimeSinceStartup - startTime;
			
			yield return 0;
		}while(elapsedTime<animationTime);
		borderCol.a = alphaStart;
		border.color = borderCol;
	}
	
	IEnumerator AlphaPingPong()
	{
		// Loops forever, fading up and then down over animationTime each way; only the
		// StopCoroutine call in Rewind ends it. It also calls Commit each frame, which the other
		// coroutines do not.
		while(true){
			float startTime = Time.realtimeSinceStartup;
			float elapsedTime = Time.realtimeSinceStartup - startTime;
			borderCol=border.color;
			borderCol.a = alphaStart;
			do{
				borderCol.a = Mathf.Lerp(alphaStart, alphaEnd, (elapsedTime)/(animationTime));
				border.color = borderCol;
				border.Commit();
				elapsedTime = Time.realtimeSinceStartup - startTime;
				
				yield return 0;
			}while(elapsedTime<animationTime);
		
		
			startTime = Time.realtimeSinceStartup;
			elapsedTime = Time.realtimeSinceStartup - startTime;
			
			borderCol.a = alphaEnd;
			do{
				borderCol.a = Mathf.Lerp(alphaEnd, alphaStart, (elapsedTime)/(animationTime));
				border.color = borderCol;
				border.Commit();
				elapsedTime = Time.realtimeSinceStartup - startTime;
				
				yield return 0;
			}while(elapsedTime<animationTime);
		}
	}
	
	public void AlphaRewind()
	{
		// Also called from Start, so alpha begins at alphaStart; it is skipped while the border is
		// inactive.
		if(!border.gameObject.activeInHierarchy)
			return;
		borderCol=border.color;
		borderCol.a = alphaStart;
		border.color = borderCol;
	}
}
