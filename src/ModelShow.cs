using UnityEngine;

public class ModelShow : MonoBehaviour {

    public int count; //计数器
    GameObject obj; //模型
	// Use this for initialization
	void Start () {
        count = 0; //初始化为0
	}
	
	// Update is called once per frame
	void Update () {
		// count works as a flag, so the model is attached once per appearance rather than every
		// frame.
		if(count == 0) //判断计数器为0，如果是则进入模型查找，防止重复
        {
            Debug.Log("isFind");
            if(GameObject.Find("w2s_character(Clone)")) //查找场景中是否有w2s_character(Clone)
            {
                Debug.Log("Find");
                obj = GameObject.Find("w2s_character(Clone)"); //查找场景中是否有w2s_character(Clone)
                obj.transform.parent = GameObject.Find("ImageTarget").transform; //找到场景中的ImageTarget，并将模型设置为其子物体
                // Matching the world position of the new parent leaves the model at its local
                // origin.
                obj.transform.position = GameObject.Find("ImageTarget").transform.position; //调整模型位置
                obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); //缩放模型
                count++; //计数器加1
            }
        }
        // Once the clone is gone, count resets so that a later clone gets attached again.
        if(GameObject.Find("w2s_character(Clone)")==null) //如果场景中没有找到w2s_character(Clone)
        {
            count = 0; //计数器设置为0
        }
	}
}
