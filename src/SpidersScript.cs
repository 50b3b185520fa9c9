/*
 * Builds a grid of spider clones on each of the four room walls at startup and, once shared
 * trigger flags are set, releases them one line at a time so they climb the walls, crawl across
 * the ceiling toward its centre and are then handed to physics. Start creates every clone from the
 * firstSpider template, hidden, at random spaced positions. It shares the prevPositions scratch
 * array with getNewRand while placing them. Update then drives every clone from its Spiders
 * record. destroyAllSpiders removes all clones once Consts.stopSpiders is seen. Update indexes the
 * arrays and clones that Start creates, so Start must run first.
 */
using UnityEngine;

/// <summary>
/// Walls are named by side: North sits at the larger Z bound, South at the smaller Z bound, East at
/// the larger X bound and West at the smaller X bound, as the spawn positions in Start show.
/// </summary>
public class SpidersScript : MonoBehaviour {

	public GameObject firstSpider;
	
	/// <summary>
	/// Each array is indexed [line, slot]. The first index is the release line (spidersRaisingLines
	/// rows), and the second is the spider's place along that wall.
	/// </summary>
	private Spiders[,] spidersWallNorth;	
	private Spiders[,] spidersWallEast;
	private Spiders[,] spidersWallSouth;
	private Spiders[,] spidersWallWest;

    /// <summary>
    /// Scratch list for getNewRand. Slot 0 holds a far-off sentinel and slot j+1 the coordinate
    /// chosen for spider j on the wall being filled, so it needs the largest wall count plus one
    /// entries.
    /// </summary>
    private float[] prevPositions;
    
    /// <summary>
    /// Half the per-spider share of the shorter wall's spawn band, computed in Start as the upper
    /// limit for spidersHorizontalOffset.
    /// </summary>
    private float safeHorizOffset;

	/// <summary>
	/// Half the template collider's X width. Spawn ranges are shrunk by this at each end, so a
	/// spider's centre stays at least half a width inside each wall edge.
	/// </summary>
	private float sidesOffset;

	/// <summary>
	/// Half the span of each wall pair. Update divides by these to turn a distance from a wall into
	/// a 0..1 steering factor.
	/// </summary>
	private float middleOffSetNorthSouth;
	private float middleOffSetEastWest;

	/// <summary>
	/// Centre coordinate of the room on X (NorthSouth) and Z (EastWest). A spider crossing the
	/// centre of its travel axis on the ceiling stops crawling and is left to physics.
	/// </summary>
	private float middlePointNorthSouth;
	private float middlePointEastWest;

	/// <summary>
	/// Set once destroyAllSpiders has run, so Update no longer touches the destroyed clones.
	/// </summary>
	private bool spidersDestroyed;

	/// <summary>
	/// spidersTimeTaken marks the first triggered frame. spidersTimeStart is that frame's time, and
	/// spidersTimeLineCreat is the time the latest line was added.
	/// </summary>
	private bool spidersTimeTaken;
	private float spidersTimeStart;
	private float spidersTimeLineCreat;

	///////////////////////////////////////
	// public setting vars

	[TooltipAttribute("Seconds after which spiders effect starts")]
	public float spidersTimeMaxEffectStart = 3f;
	[TooltipAttribute("Seconds after which spiders effect stops")]
	public float spidersTimeMaxEffectStop = 15f;
	/// <summary>
	/// Counted from the first frame the spider's line is processed, not from the trigger.
	/// </summary>
	[TooltipAttribute("Seconds after which each spider deactivates")]
	public float maxLife = 5f;

	/// <summary>
	/// Both flags act only once a spider has passed the ceiling centre: collidersOn false disables
	/// its collider there, and rigidBodyOn true adds a Rigidbody.
	/// </summary>
	[TooltipAttribute("Colliders of spiders on/off at the middle top of the ceiling")]
	public bool collidersOn = false;
	[TooltipAttribute("RigidBody of spiders on/off at the middle top of the ceiling")]
	public bool rigidBodyOn = true;

	[TooltipAttribute("Num of spiders on +Z axis")]
	public int numSpidersNorth = 10;
	[TooltipAttribute("Num of spiders -X axis")]
	public int numSpidersEast = 10;
	[TooltipAttribute("Num of spiders on -Z axis")]
	public int numSpidersSouth = 10;
	[TooltipAttribute("Num of spiders on +X axis")]
	public int numSpidersWest = 10;

	[TooltipAttribute("Num of lines of spiders (y dimension of array")]
	public int spidersRaisingLines = 10;
	[TooltipAttribute("Space in time (sec) between two lines of spiders")]
	public float spidersTimeNewLineMax = 1f;

	[TooltipAttribute("Scale of the smaller spiders")]
	public float scaleFactor = 0.7f;

	[TooltipAttribute("Spiders speed")]
	public float spidersSpeed = 0.5f;

	[TooltipAttribute("Offset of spiders position applied from borders of walls")]
	public float spidersHorizontalOffset = 0.2f; // set this so that spiders arrive in separate (non colliding) points

	/// <summary>
	/// Each is a {min, max} pair of world coordinates. The walls stand at these bounds, and spiders
	/// start at wallsHeightDim[0] and leave the wall at wallsHeightDim[1].
	/// </summary>
	[TooltipAttribute("Dimension of walls on X axis")]
	public float[] wallNorthSouthDim = {0,3};
	[TooltipAttribute("Dimension of walls on Z axis")]
	public float[] wallEastWestDim = {0,3};
	[TooltipAttribute("Dimension of walls on Y axis")]
	public float[] wallsHeightDim = {0,3};

	///////////////////////////////////////

	private int spidersLinesActive = 1;
	
	// Use this for initialization
	void Start () 
    {
		// Publishes the stop time on the shared Consts class; nothing here reads it back.
		Consts.spidersStopTime = spidersTimeMaxEffectStop;

		// The arrays hold structs, so every element already exists with default fields and the
		// loops below only fill them in.
		this.spidersWallNorth = new Spiders[spidersRaisingLines,numSpidersNorth];
		this.spidersWallEast = new Spiders[spidersRaisingLines,numSpidersEast];
		this.spidersWallSouth = new Spiders[spidersRaisingLines,numSpidersSouth];
		this.spidersWallWest = new Spiders[spidersRaisingLines,numSpidersWest];

		// Requires the template to carry a Collider, whose bounds width sets sidesOffset.
		this.sidesOffset = this.firstSpider.GetComponent<Collider>().bounds.size.x /2f;

		// For example, 10 spiders per wall gives 11 slots: the sentinel plus ten positions.
		this.prevPositions = new float[System.Math.Max(this.numSpidersNorth,System.Math.Max(this.numSpidersEast,System.Math.Max(this.numSpidersSouth,this.numSpidersWest)))+1];

		// the farther apart, the better
		this.safeHorizOffset = (System.Math.Min(
											   System.Math.Abs(wallNorthSouthDim[1]-wallNorthSouthDim[0]),
											   System.Math.Abs(wallEastWestDim[1]-wallEastWestDim[0])
											) - 2*this.sidesOffset) /
											System.Math.Max(this.numSpidersNorth,
            								    System.Math.Max(this.numSpidersEast,
            								    System.Math.Max(this.numSpidersSouth,this.numSpidersWest))
            								) * 0.5f;

		// Caps the requested gap at half the per-spider share of the shorter wall's spawn band (the
		// wall less sidesOffset at each edge), e.g. walls 3 wide, a 0.5 wide spider and 10 spiders
		// give (3-0.5)/10*0.5 = 0.125, so a 0.2 request becomes 0.125 and random placement can
		// still find room.
		if(this.safeHorizOffset < this.spidersHorizontalOffset){
            this.spidersHorizontalOffset = this.safeHorizOffset;
		}
												
		// Each line fills the four walls in turn. The template is turned 90° about Y after every
		// wall, so each wall's clones face a different way, and the four turns bring it back to
		// its starting orientation before the next line.
		for(int i=0; i<this.spidersRaisingLines;i++){

			// NORTH
			this.prevPositions[0] = 100000;
			for(int j=0; j < this.numSpidersNorth; j++)
			{
				//create a single spider
				this.spidersWallNorth[i,j].spider = Instantiate(this.firstSpider) as GameObject;
				// North spiders stand at the max Z bound, at floor height, with a random X.
				this.spidersWallNorth[i,j].spider.transform.position = new Vector3(getNewRand(wallNorthSouthDim[0]+this.sidesOffset,
                                                                    				   wallNorthSouthDim[1]-this.sidesOffset,
                                                                    				   j),
                                                                    				wallsHeightDim[0],
                                                                    				wallEastWestDim[1]);
				
				// make some smaller
				if(j%2==0)
					this.spidersWallNorth[i,j].spider.transform.localScale *= scaleFactor;
				
				// Clones start inactive with every flag cleared; Update activates them once their
				// line is released.
				this.spidersWallNorth[i,j].spider.gameObject.SetActive(false);
				this.spidersWallNorth[i,j].isVisible = false;
				this.spidersWallNorth[i,j].rotated = false;
				this.spidersWallNorth[i,j].isRigidBody = false;
				this.spidersWallNorth[i,j].creationTimeSet = false;
			}

			this.firstSpider.transform.Rotate(0,90,0);
			
			// EAST
			this.prevPositions[0] = 100000;
			for(int j=0; j < this.numSpidersEast; j++)
			{
				//create a single spider
				this.spidersWallEast[i,j].spider = Instantiate(this.firstSpider) as GameObject;
				// East spiders stand at the max X bound with a random Z.
				this.spidersWallEast[i,j].spider.transform.position = new Vector3(wallNorthSouthDim[1],
                                                                				  wallsHeightDim[0],
                                                                				  getNewRand(wallEastWestDim[0]+this.sidesOffset,
                                                                				  		     wallEastWestDim[1]-this.sidesOffset,
                                                                				  		     j));
				
				// make some smaller
				if(j%2==0)
					this.spidersWallEast[i,j].spider.transform.localScale *= scaleFactor;
				
				this.spidersWallEast[i,j].spider.gameObject.SetActive(false);
				this.spidersWallEast[i,j].isVisible = false;
				this.spidersWallEast[i,j].rotated = false;
				this.spidersWallEast[i,j].isRigidBody = false;
				this.spidersWallEast[i,j].creationTimeSet = false;
			}

			this.firstSpider.transform.Rotate(0,90,0);
			
			// SOUTH
			this.prevPositions[0] = 100000;
			for(int j=0; j < this.numSpidersSouth; j++)
			{
				//create a single spider
				this.spidersWallSouth[i,j].spider = Instantiate(this.firstSpider) as GameObject;
				// South spiders stand at the min Z bound with a random X.
				this.spidersWallSouth[i,j].spider.transform.position = new Vector3(getNewRand(wallNorthSouthDim[0]+this.sidesOffset,
                                                                    				   wallNorthSouthDim[1]-this.sidesOffset,
                                                                    				   j),
                                                                    				wallsHeightDim[0],
                                                                    				wallEastWestDim[0]);
				
				// make some smaller
				if(j%2==0)
					this.spidersWallSouth[i,j].spider.transform.localScale *= scaleFactor;
				
				this.spidersWallSouth[i,j].spider.gameObject.SetActive(false);
				this.spidersWallSouth[i,j].isVisible = false;
				this.spidersWallSouth[i,j].rotated = false;
				this.spidersWallSouth[i,j].isRigidBody = false;
				this.spidersWallSouth[i,j].creationTimeSet = false;
			}
			this.firstSpider.transform.Rotate(0,90,0);
			
			// WEST
			this.prevPositions[0] = 100000;
			for(int j=0; j < this.numSpidersWest; j++)
			{
				//create a single spider
				this.spidersWallWest[i,j].spider = Instantiate(this.firstSpider) as GameObject;
				// West spiders stand at the min X bound with a random Z.
				this.spidersWallWest[i,j].spider.transform.position = new Vector3(wallNorthSouthDim[0],
                                                                 				  wallsHeightDim[0],
                                                                 				  getNewRand(wallEastWestDim[0]+this.sidesOffset,
                                                                 				  			 wallEastWestDim[1]-this.sidesOffset,
                                                                 				  			 j));
				
				// make some smaller
				if(j%2==0)
					this.spidersWallWest[i,j].spider.transform.localScale *= scaleFactor;
				
				this.spidersWallWest[i,j].spider.gameObject.SetActive(false);
				this.spidersWallWest[i,j].isVisible = false;
				this.spidersWallWest[i,j].rotated = false;
				this.spidersWallWest[i,j].isRigidBody = false;
				this.spidersWallWest[i,j].creationTimeSet = false;

			}
			this.firstSpider.transform.Rotate(0,90,0);
		}
		
		// The template itself is hidden, so only the clones appear.
		this.firstSpider.gameObject.SetActive(false);

		// For example, bounds {0,3} give a half-span of 1.5 and a centre of 1.5.
		this.middleOffSetNorthSouth = System.Math.Abs((wallNorthSouthDim[1]-wallNorthSouthDim[0])/2f);
		this.middleOffSetEastWest = System.Math.Abs((wallEastWestDim[1]-wallEastWestDim[0])/2f);

		this.middlePointNorthSouth = (wallNorthSouthDim[1]+wallNorthSouthDim[0])/2f;
		this.middlePointEastWest = (wallEastWestDim[1]+wallEastWestDim[0])/2f;
	}
	
	// Update is called once per frame
	void Update () 
    {
		// Runs only while both shared trigger flags are set, and stops for good after the spiders
		// are destroyed.
		if (Consts.effectSpidersRoom && Consts.effectPlaneSpidersRoomEntered && !this.spidersDestroyed) {

			// On the first triggered frame the line clock is set to the moment the effect starts,
			// so the second line follows spidersTimeNewLineMax after that.
			if(!this.spidersTimeTaken)
			{
				this.spidersTimeStart = Time.time;
				this.spidersTimeLineCreat = Time.time + this.spidersTimeMaxEffectStart;
				this.spidersTimeTaken = true;
			}

			// Nothing moves during the first spidersTimeMaxEffectStart seconds.
			if(Time.time-this.spidersTimeStart >= this.spidersTimeMaxEffectStart)
			{
				if(Time.time-this.spidersTimeLineCreat > this.spidersTimeNewLineMax)
				{
					this.spidersTimeLineCreat = Time.time;

					if(this.spidersLinesActive < this.spidersRaisingLines)
						this.spidersLinesActive++;

				}

				// Every frame walks all released lines. Each wall's loop below repeats one
				// lifecycle: stamp, expire, climb, turn, crawl, drop.
				for(int i=0; i<this.spidersLinesActive;i++)
				{
					for(int j=0; j < this.numSpidersNorth; j++)
					{

						// Lifetime starts on the first frame the spider's line is walked.
						if(!this.spidersWallNorth[i,j].creationTimeSet){
							this.spidersWallNorth[i,j].creationTime = Time.time;
							this.spidersWallNorth[i,j].creationTimeSet = true;
						}

						// Past maxLife the clone is hidden and skipped on every later frame,
						// because creationTime is never reset. This includes spiders still
						// climbing or already falling.
						if(Time.time-this.spidersWallNorth[i,j].creationTime > this.maxLife){

							this.spidersWallNorth[i,j].spider.gameObject.SetActive(false);
							this.spidersWallNorth[i,j].isVisible = false;
							// creationTime stays as it is
							continue;
						}

						this.spidersWallNorth[i,j].spider.gameObject.SetActive(true);

						// Starts the clip only when "tarantula" isn't already playing, so calling
						// this every frame doesn't restart it; the clone needs an Animation
						// component.
						if(!this.spidersWallNorth[i,j].spider.gameObject.GetComponent<Animation>().IsPlaying("tarantula"))
							this.spidersWallNorth[i,j].spider.gameObject.GetComponent<Animation>().Play();

						this.spidersWallNorth[i,j].isVisible = true;

						// ORIGINALLY when spider reaches top/middle point
						if(this.spidersWallNorth[i,j].spider.transform.position.y >= this.wallsHeightDim[1])
						{
							// North spiders crawl toward -Z. Once past the centre Z, this code
							// stops moving them and any Rigidbody added here takes over.
							if(this.spidersWallNorth[i,j].spider.transform.position.z < this.middlePointEastWest)
							{
								if(!this.collidersOn)
									this.spidersWallNorth[i,j].spider.GetComponent<Collider>().enabled = false;

								// isRigidBody limits AddComponent to one call per spider across
								// frames.
								if(this.rigidBodyOn)
									if(!this.spidersWallNorth[i,j].isRigidBody){
										this.spidersWallNorth[i,j].spider.AddComponent<Rigidbody>();
										this.spidersWallNorth[i,j].isRigidBody = true;
									}
							}
							else
							{
								// One-time turn on first reaching the ceiling: pitch -90 about X,
								// plus a yaw of up to 45° scaled by rotateFactor.
								if(!this.spidersWallNorth[i,j].rotated)
								{
									if(this.spidersWallNorth[i,j].spider.transform.position.x < this.middlePointNorthSouth)
									{
										// rotateFactor is 1 at the min edge and falls to 0 at the
										// centre. For example, bounds {0,3} and x=0.75 give
										// 1-0.75/1.5 = 0.5, a 22.5° yaw.
										float rotateFactor = 1 - System.Math.Abs((this.spidersWallNorth[i,j].spider.transform.position.x-this.wallNorthSouthDim[0])/this.middleOffSetNorthSouth); 
										this.spidersWallNorth[i,j].spider.transform.Rotate(-90,-45*rotateFactor,0);
									}
									else
									{
										// Mirror case: 0 at the centre, rising to 1 at the max
										// edge; x=2.25 gives 0.75/1.5 = 0.5.
										float rotateFactor = System.Math.Abs((this.spidersWallNorth[i,j].spider.transform.position.x-(this.wallNorthSouthDim[0]+this.middleOffSetNorthSouth))/(this.middleOffSetNorthSouth)); 
										this.spidersWallNorth[i,j].spider.transform.Rotate(-90,45*rotateFactor,0);
									}

									this.spidersWallNorth[i,j].rotated=true;
								} 

								// Speed along -Z in world space stays at spidersSpeed per second.
								this.spidersWallNorth[i,j].spider.transform.Translate(-Vector3.forward * spidersSpeed * Time.deltaTime, Space.World); 

								// Sideways drift toward the centre uses a factor recomputed from
								// the current X each frame, so it slows as the spider nears the
								// centre. At x=0.75 and speed 0.5, it drifts 0.25 units/s.
								if(this.spidersWallNorth[i,j].spider.transform.position.x < this.middlePointNorthSouth)
								{
									float rotateFactor = 1 - System.Math.Abs((this.spidersWallNorth[i,j].spider.transform.position.x-this.wallNorthSouthDim[0])/this.middleOffSetNorthSouth); 

									this.spidersWallNorth[i,j].spider.transform.Translate(Vector3.right * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
								else
								{
									float rotateFactor = System.Math.Abs((this.spidersWallNorth[i,j].spider.transform.position.x-(this.wallNorthSouthDim[0]+this.middleOffSetNorthSouth))/(this.middleOffSetNorthSouth)); 

									this.spidersWallNorth[i,j].spider.transform.Translate(-Vector3.right * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
							}
						}
						else
						{
							// Below ceiling height, the spider climbs straight up in world space.
							this.spidersWallNorth[i,j].spider.transform.Translate(Vector3.up * spidersSpeed * Time.deltaTime, Space.World); 
						}
					}
					
					// East wall: same lifecycle with the axes swapped. It crawls toward -X, is
					// released once x is below the centre, and steers along Z.
					for(int j=0; j < this.numSpidersEast; j++)
					{
						if(!this.spidersWallEast[i,j].creationTimeSet){
							this.spidersWallEast[i,j].creationTime = Time.time;
							this.spidersWallEast[i,j].creationTimeSet = true;
						}
						
						if(Time.time-this.spidersWallEast[i,j].creationTime > this.maxLife){
							
							this.spidersWallEast[i,j].spider.gameObject.SetActive(false);
							this.spidersWallEast[i,j].isVisible = false;
							continue;
						}
						
						this.spidersWallEast[i,j].spider.gameObject.SetActive(true);
						this.spidersWallEast[i,j].isVisible = true;

						// ORIGINALLY when spider reaches top/middle point
						if(this.spidersWallEast[i,j].spider.transform.position.y >= this.wallsHeightDim[1])
						{
							if(this.spidersWallEast[i,j].spider.transform.position.x < this.middlePointNorthSouth)
							{
								if(!this.collidersOn)
									this.spidersWallEast[i,j].spider.GetComponent<Collider>().enabled = false;
								
								if(this.rigidBodyOn)
								if(!this.spidersWallEast[i,j].isRigidBody){
									this.spidersWallEast[i,j].spider.AddComponent<Rigidbody>();
									this.spidersWallEast[i,j].isRigidBody = true;
								}
								
							}
							else
							{
								if(!this.spidersWallEast[i,j].rotated)
								{
									if(this.spidersWallEast[i,j].spider.transform.position.z < this.middlePointEastWest)
									{
										float rotateFactor = 1 - System.Math.Abs((this.spidersWallEast[i,j].spider.transform.position.z - this.wallEastWestDim[0])/(middleOffSetEastWest));
										this.spidersWallEast[i,j].spider.transform.Rotate(-90,45*rotateFactor,0);
									}
									else
									{
										float rotateFactor = System.Math.Abs((this.spidersWallEast[i,j].spider.transform.position.z-(this.wallEastWestDim[0]+middleOffSetEastWest))/middleOffSetEastWest); 
										this.spidersWallEast[i,j].spider.transform.Rotate(-90,-45*rotateFactor,0);
									}
									
									this.spidersWallEast[i,j].rotated=true;
								} 
								
								this.spidersWallEast[i,j].spider.transform.Translate(-Vector3.right * spidersSpeed * Time.deltaTime, Space.World); 
								
								if(this.spidersWallEast[i,j].spider.transform.position.z < this.middlePointEastWest)
								{
									float rotateFactor = 1 - System.Math.Abs((this.spidersWallEast[i,j].spider.transform.position.z - this.wallEastWestDim[0])/(middleOffSetEastWest));
									this.spidersWallEast[i,j].spider.transform.Translate(Vector3.forward * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
								else
								{
									float rotateFactor = System.Math.Abs((this.spidersWallEast[i,j].spider.transform.position.z-(this.wallEastWestDim[0]+middleOffSetEastWest))/middleOffSetEastWest); 
									this.spidersWallEast[i,j].spider.transform.Translate(-Vector3.forward * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
							}
						}
						else
						{
							this.spidersWallEast[i,j].spider.transform.Translate(Vector3.up * spidersSpeed * Time.deltaTime, Space.World); 
						}

					}
					
					// South wall: crawls toward +Z, is released once z is above the centre, and
					// steers along X.
					for(int j=0; j < this.numSpidersSouth; j++)
					{
						if(!this.spidersWallSouth[i,j].creationTimeSet){
							this.spidersWallSouth[i,j].creationTime = Time.time;
							this.spidersWallSouth[i,j].creationTimeSet = true;
						}
						
						if(Time.time-this.spidersWallSouth[i,j].creationTime > this.maxLife){
							
							this.spidersWallSouth[i,j].spider.gameObject.SetActive(false);
							this.spidersWallSouth[i,j].isVisible = false;
							continue;
						}
						
						this.spidersWallSouth[i,j].spider.gameObject.SetActive(true);
						this.spidersWallSouth[i,j].isVisible = true;

						// ORIGINALLY when spider reaches top/middle point
						if(this.spidersWallSouth[i,j].spider.transform.position.y >= this.wallsHeightDim[1])
						{
							if(this.spidersWallSouth[i,j].spider.transform.position.z > this.middlePointEastWest)
							{
								if(!this.collidersOn)
									this.spidersWallSouth[i,j].spider.GetComponent<Collider>().enabled = false;
								
								if(this.rigidBodyOn)
								if(!this.spidersWallSouth[i,j].isRigidBody){
									this.spidersWallSouth[i,j].spider.AddComponent<Rigidbody>();
									this.spidersWallSouth[i,j].isRigidBody = true;
								}
							}
							else
							{
								if(!this.spidersWallSouth[i,j].rotated)
								{
									if(this.spidersWallSouth[i,j].spider.transform.position.x < this.middlePointNorthSouth)
									{
										float rotateFactor = 1 - System.Math.Abs((this.spidersWallSouth[i,j].spider.transform.position.x-this.wallNorthSouthDim[0])/this.middleOffSetNorthSouth); 
										this.spidersWallSouth[i,j].spider.transform.Rotate(-90,45*rotateFactor,0);
									}
									else
									{
										float rotateFactor = System.Math.Abs((this.spidersWallSouth[i,j].spider.transform.position.x-(this.wallNorthSouthDim[0]+this.middleOffSetNorthSouth))/(this.middleOffSetNorthSouth)); 
										this.spidersWallSouth[i,j].spider.transform.Rotate(-90,-45*rotateFactor,0);
									}
									
									this.spidersWallSouth[i,j].rotated=true;
								} 
								
								this.spidersWallSouth[i,j].spider.transform.Translate(Vector3.forward * spidersSpeed * Time.deltaTime, Space.World); 
								
								if(this.spidersWallSouth[i,j].spider.transform.position.x < this.middlePointNorthSouth)
								{
									float rotateFactor = 1 - System.Math.Abs((this.spidersWallSouth[i,j].spider.transform.position.x-this.wallNorthSouthDim[0])/this.middleOffSetNorthSouth); 
									this.spidersWallSouth[i,j].spider.transform.Translate(Vector3.right * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
								else
								{
									float rotateFactor = System.Math.Abs((this.spidersWallSouth[i,j].spider.transform.position.x-(this.wallNorthSouthDim[0]+this.middleOffSetNorthSouth))/(this.middleOffSetNorthSouth)); 
									this.spidersWallSouth[i,j].spider.transform.Translate(-Vector3.right * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
							}
						}
						else
						{
							this.spidersWallSouth[i,j].spider.transform.Translate(Vector3.up * spidersSpeed * Time.deltaTime, Space.World); 
						}
					}
					
					// West wall: crawls toward +X, is released once x is above the centre, and
					// steers along Z.
					for(int j=0; j < this.numSpidersWest; j++)
					{
						if(!this.spidersWallWest[i,j].creationTimeSet){
							this.spidersWallWest[i,j].creationTime = Time.time;
							this.spidersWallWest[i,j].creationTimeSet = true;
						}
						
						if(Time.time-this.spidersWallWest[i,j].creationTime > this.maxLife){
							
							this.spidersWallWest[i,j].spider.gameObject.SetActive(false);
							this.spidersWallWest[i,j].isVisible = false;
							continue;
						}
						
						this.spidersWallWest[i,j].spider.gameObject.SetActive(true);
						this.spidersWallWest[i,j].isVisible = true;

						// ORIGINALLY when spider reaches middle point
						if(this.spidersWallWest[i,j].spider.transform.position.y >= this.wallsHeightDim[1])
						{
							if(this.spidersWallWest[i,j].spider.transform.position.x > this.middlePointNorthSouth)
							{
								if(!this.collidersOn)
									this.spidersWallWest[i,j].spider.GetComponent<Collider>().enabled = false;
								
								if(this.rigidBodyOn)
								if(!this.spidersWallWest[i,j].isRigidBody){
									this.spidersWallWest[i,j].spider.AddComponent<Rigidbody>();
									this.spidersWallWest[i,j].isRigidBody = true;
								}
							}
							else
							{
								if(!this.spidersWallWest[i,j].rotated)
								{
									if(this.spidersWallWest[i,j].spider.transform.position.z < this.middlePointEastWest)
									{
										float rotateFactor = 1 - System.Math.Abs((this.spidersWallWest[i,j].spider.transform.position.z - this.wallEastWestDim[0])/middleOffSetEastWest);
										this.spidersWallWest[i,j].spider.transform.Rotate(-90,-45*rotateFactor,0);
									}
									else
									{
										float rotateFactor = System.Math.Abs((this.spidersWallWest[i,j].spider.transform.position.z-(this.wallEastWestDim[0]+middleOffSetEastWest))/middleOffSetEastWest); 
										this.spidersWallWest[i,j].spider.transform.Rotate(-90,45*rotateFactor,0);
									}
									
									this.spidersWallWest[i,j].rotated=true;
								} 
								
								this.spidersWallWest[i,j].spider.transform.Translate(Vector3.right * spidersSpeed * Time.deltaTime, Space.World); 
								
								if(this.spidersWallWest[i,j].spider.transform.position.z < this.middlePointEastWest)
								{
									float rotateFactor = 1 - System.Math.Abs((this.spidersWallWest[i,j].spider.transform.position.z - this.wallEastWestDim[0])/middleOffSetEastWest);
									this.spidersWallWest[i,j].spider.transform.Translate(Vector3.forward * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}
								else
								{
									float rotateFactor = System.Math.Abs((this.spidersWallWest[i,j].spider.transform.position.z-(this.wallEastWestDim[0]+middleOffSetEastWest))/middleOffSetEastWest); 
									this.spidersWallWest[i,j].spider.transform.Translate(-Vector3.forward * spidersSpeed * rotateFactor * Time.deltaTime, Space.World);
								}

							}
						}
						else
						{
							this.spidersWallWest[i,j].spider.transform.Translate(Vector3.up * spidersSpeed * Time.deltaTime, Space.World); 
						}
					}
				}

				// Checked only after the start delay. It destroys every clone once and sets
				// spidersDestroyed, which ends all further Update work.
				if(Consts.stopSpiders && !this.spidersDestroyed){
					destroyAllSpiders();
					this.spidersDestroyed=true;
				}
			}
		}
	}
	
    /// <summary>
    /// Draws a value in [min, max] and rejects it if it lies strictly within
    /// spidersHorizontalOffset of slots 0..prevPosIndex, which are the sentinel and the earlier
    /// spiders on this wall. An accepted value is stored at slot prevPosIndex+1; a rejected one
    /// leads to a recursive retry with a fresh draw, and the cap in Start keeps room for a draw to
    /// succeed.
    /// </summary>
    private float getNewRand(float min, float max, int prevPosIndex)
    {
        // Any single clash marks the draw as rejected.
        bool unsolved = true;
        float newRand = UnityEngine.Random.Range(min, max);
        for(int i=0; i<=prevPosIndex; i++)
        {
            if ((newRand < this.prevPositions[i]+this.spidersHorizontalOffset) && (newRand > this.prevPositions[i]-this.spidersHorizontalOffset))
            {
                unsolved = false;
            }
        }
        // For example, with offset 0.125 and an earlier pick of 1.0, a draw of 1.1 is rejected and
        // 1.2 is accepted.
        if(unsolved){
            this.prevPositions[prevPosIndex+1] = newRand;
            return newRand;
        }
        
        return getNewRand(min, max, prevPosIndex);
    }

	/// <summary>
	/// Destroys every clone on all four walls. The records keep their now-destroyed references, so
	/// Update relies on spidersDestroyed to stop.
	/// </summary>
	private void destroyAllSpiders()
	{
		for(int i=0; i<this.spidersRaisingLines;i++)
		{
			for(int j=0; j < this.numSpidersNorth; j++)
				Destroy(this.spidersWallNorth[i,j].spider);
			
			for(int j=0; j < this.numSpidersEast; j++)
				Destroy(this.spidersWallEast[i,j].spider);
			
			for(int j=0; j < this.numSpidersSouth; j++)
				Destroy(this.spidersWallSouth[i,j].spider);
			
			for(int j=0; j < this.numSpidersWest; j++)
				Destroy(this.spidersWallWest[i,j].spider);
		}
	}

	/// <summary>
	/// Per-spider state stored in the wall arrays. As a struct it is edited in place through
	/// arr[i,j].field; copying an element to a local first would change only the copy.
	/// </summary>
	private struct Spiders
	{
		public GameObject spider;
		/// <summary>
		/// isVisible mirrors the active state set in Update, rotated marks the one-time ceiling
		/// turn as done, isRigidBody marks that a Rigidbody was added, and creationTimeSet marks
		/// creationTime as valid.
		/// </summary>
		public bool isVisible;
		public bool rotated;
		public bool isRigidBody;
		public bool creationTimeSet;
		public float creationTime;
	}
}
