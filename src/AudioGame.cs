using UnityEngine;

public class AudioGame : MonoBehaviour {

	public static AudioGame Instance;

	public AudioClip _coin;				//khi ăn coin
	public AudioClip _bong;				//khi bị trái bóng dính
	public AudioClip _roiXuongNuoc;		//khi đi qua cầu tre bị rơi xuống nước
	public AudioClip _ballHit;			//khi bóng rơi quanh khung thành
	public AudioClip _jumpOut;			//khi kết thúc trò jump
	public AudioClip _jumpIn;			//khi bắt đầu vào trò chơi jump
	public AudioClip _rocketNo1;		//nhạc gọi trò bay
	public AudioClip _endRocket;		//gọi khi trò chơi máy bay kết thúc
	public AudioClip _bomberHit;		//gọi khi máy bay bị đụng
	public AudioSource AuRocket_No1;    //nhạc nền máy bay


	void Awake()
	{
		// Only the first AudioGame to wake becomes Instance; later ones never replace it.
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void coin()
	{
		makeSound (_coin);
	}

	public void anBong()
	{
		makeSound (_bong);
	}

	public void roiNuoc()
	{ 
		makeSound (_roiXuongNuoc);
	}

	public void ballhit()
	{
		makeSound (_ballHit);
	}

	public void jumpOut()
	{
		makeSound (_jumpOut);
	}

	public void jumpIn()
	{
		makeSound (_jumpIn);
	}

	public void rocketNo1()
	{
		makeSound (_rocketNo1);
	}

	public void endRocket()
	{
		makeSound (_endRocket);
	}

	public void bomberHit()
	{
		makeSound (_bomberHit);
	}

	/// <summary>
	/// One-shot playback at this object's position; the sound cannot be stopped once started.
	/// </summary>
	void makeSound(AudioClip clip)
	{
		AudioSource.PlayClipAtPoint (clip, transform.position);
	}

	/// <summary>
	/// Rocket music uses its own AudioSource so that stopRocketNo1 can halt it.
	/// </summary>
	public void makeRocketNo1()
	{
		AuRocket_No1.Play ();
	}

	public void stopRocketNo1()
	{
		AuRocket_No1.Stop ();
	}

}
