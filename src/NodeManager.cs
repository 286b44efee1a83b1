/*
 * Builds a map of background nodes on a grid, plus a row of character nodes, and draws a line for
 * each click area's transition between nodes. Start creates the nodes one per frame, then calls
 * Load so saved positions replace the grid ones, then runs DrawLines so the lines follow the final
 * positions. Save and Load exchange positions as lines of array slot, x and y, and F2 and U
 * trigger Save and a redraw at runtime.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

[System.Serializable]
public class NodeManager : MonoBehaviour {

	public	Backgrounds		bkg;
	public	ClickAreas		click;
	public	Characters		character;
	public	GameObject		charPrefab;
	public	GameObject		prefab;
	public	GameObject		cube;
	public	GameObject		sphere;
	/// <summary>
	/// Indexed like bkg.background; a slot whose background has the same num as the previous entry
	/// stays null, so every reader checks for null.
	/// </summary>
	public	Node[]			node;
	public	GameObject		lineRoot;
	
	public IEnumerator Start()
	{
		yield return null;
		bkg = (Backgrounds)GetComponent(typeof(Backgrounds));
		click = (ClickAreas)GetComponent(typeof(ClickAreas));
		character = (Characters)GetComponent(typeof(Characters));
		
		int	size	=	12;
		node		=	new Node[bkg.background.Length];
		GameObject	nodeGO;
		Node		nodeS;
		int lastNum = -1;
		for(int i=0;i<bkg.background.Length;i++)
		{
			if(bkg.background[i].num==lastNum)
				continue;
			lastNum = bkg.background[i].num;
			// Twelve nodes per row, two units apart: index 13 lands at x = -10 + 1*2 = -8, y = -10
			// + 1*2 = -8.
			nodeGO				=	(GameObject)Instantiate(prefab,new Vector3(-10+i%size*2,-10+i/size*2,0),Quaternion.identity);
			nodeS				=	(Node)nodeGO.GetComponent(typeof(Node));
			node[i]				=	nodeS;
			nodeS.SetBackground(bkg.background[i]);
			yield return null;
		}
		prefab.SetActive(false);
		for(int i=0;i<character.character.Length;i++)		
		{
			nodeGO				=	(GameObject)Instantiate(charPrefab,new Vector3(-15+i*3,9,0),Quaternion.identity);
			nodeS				=	(Node)nodeGO.GetComponent(typeof(Node));
			nodeS.SetCharacter(character.character[i]);
			yield return null;
		}
		Load();
		StartCoroutine( DrawLines() );
	}
	
	public	IEnumerator	DrawLines()
	{
		// Every segment is parented to lineRoot, so destroying it clears the old drawing before a
		// redraw.
		if(lineRoot)	Destroy(lineRoot);
		// Clones copy the template's active state, so the cube is on while copies are made and
		// switched off again at the end.
		cube.SetActive(true);
		lineRoot = (GameObject)Instantiate(cube,Vector3.zero,Quaternion.identity);
		lineRoot.renderer.enabled = false;
		for(int	i=0;i<click.area.Length;i++)
		{
			Node	n1	=	GetNodeByID(click.area[i].bkgNum);
			Node	n2	=	GetNodeByID(click.area[i].bkgToNum);
			// A thick line joins two ids below 100; any other pair gets a thin one.
			if(n1&&n2)
				if(click.area[i].bkgNum<100&&click.area[i].bkgToNum<100)
					DrawLine(n1,n2,0.03f);	
				else
					DrawLine(n1,n2,0.005f);	
			else
					Debug.LogError("Przejscie z błędem!!!"+click.area[i].bkgNum+" ->"+click.area[i].bkgToNum+"  "+n1+"->"+n2);
			yield return null;
		}
		cube.SetActive(false);
	}
	
	public	Node	GetNodeByID(int	i)
	{
		foreach(Node	n	in	node)
			if(n&&(n.GetNum()==i))
				return	n;
		return	null;
	}
	
	public	void	DrawLine(Node n1,Node n2,float w)
	{
		Vector3	p01	=	n1.transform.position;
		Vector3	p02;	
		// If n2 is more than one unit right of n1, the line runs from n1's right edge to n2's left
		// edge, both raised 0.2: n1.x=0, n2.x=4 gives p01=(0.5,0.2), p02=(3.5,0.2). The mirror
		// case uses the opposite edges lowered 0.2; otherwise it joins the centres.
		if(!(p01.x+1>=n2.transform.position.x))
		{
			p01			+=	new Vector3(0.5f,0.2f,0);
			p02			= 	n2.transform.position+new Vector3(-0.5f,0.2f,0);
		}
		else if(!(n2.transform.position.x+1>=p01.x))
		{
			p01			+=	new Vector3(-0.5f,-0.2f,0);
			p02			= 	n2.transform.position+new Vector3(0.5f,-0.2f,0);
		}
		else
			p02			= 	n2.transform.position;
		Vector3		center		=	(p01 + p02) / 2;
		GameObject	instanceGO	=	(GameObject)Instantiate(cube,center,Quaternion.identity);
		instanceGO.transform.LookAt(p02);
		// LookAt turns the cube's z axis toward p02, so scaling z to the distance makes the cube
		// span both points from the midpoint.
		instanceGO.transform.localScale	=	new Vector3(w,w,(p01 - p02).magnitude);
		instanceGO.transform.parent	=	lineRoot.transform;
		
		instanceGO	=	(GameObject)Instantiate(sphere,p01,Quaternion.identity);
		instanceGO.transform.localScale	=	new Vector3(w*3,w*3,w*3);
		instanceGO.transform.parent	=	lineRoot.transform;
	}	
	
	public	void	Save()
	{
		print("Nodes Saved");
		string	f		=	"";
		for(int i=0;i<node.Length;i++)
		{
			if(node[i])
				f		+=	i.ToString()+","+node[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+","+node[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"\n";
		}
		System.IO.File.WriteAllText("Assets/Resources/NodePosition.txt",f);
	}

	public	void	Load()
	{
		TextAsset	data				=	Resources.Load("NodePosition") as TextAsset;	
		if(!data)	return;
		string[] dta		=	data.text.Split('\n');
		// Stops one short because Save's trailing newline leaves an empty last element; the first
		// field is the array slot Save wrote, not a background num.
		for(int i=0;i<dta.Length-1;i++)
		{
			string[]	dtr		=	dta[i].Split(',');
			int		num		=	int.Parse(dtr[0]);
			float	posx	=	float.Parse(dtr[1], CultureInfo.InvariantCulture);
			float	posy	=	float.Parse(dtr[2], CultureInfo.InvariantCulture);
			if(node[num])
			{
				Vector3	pos = node[num].transform.position;
				pos.x = posx;
				pos.y = posy;
				node[num].transform.position = pos;
			}
		}
	}
	
	public	void	Update()
	{
		if( Input.GetKeyDown(KeyCode.F2) )
		{
			Save();	
		}

		if( Input.GetKeyDown(KeyCode.U) )
		{
			StartCoroutine( DrawLines() );
		}
					
	}
}
