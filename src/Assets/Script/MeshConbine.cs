/*
 * At Start, merges the meshes of every MeshFilter under this object, its own included, into one
 * new mesh on its own MeshFilter. Each part's local-to-world matrix is baked into the vertices and
 * the source objects are deactivated.
 */
using UnityEngine;
/// <summary> 
/// オブジェクトの持つ MeshFilter を一つのMeshにまとめるスクリプト
/// </summary> 
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshConbine : MonoBehaviour 
{
    void Start () 
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();// 子の数取得
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];// 子のサイズ分の配列
        for( int i = 0;i < meshFilters.Length;i++ ){
            combine[i].mesh      = meshFilters[i].sharedMesh;   // 子のメッシュ取得
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix; // その子のローカル座標をワールド座標に変更
            meshFilters[i].gameObject.SetActive( false );
        }
        transform.GetComponent<MeshFilter>().mesh = new Mesh();            // 親の MeshFilter 作成
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);  // 親に子の mesh, position, rotate, scale をセットする
        // GetComponentsInChildren includes this object's own MeshFilter, so the loop deactivated
        // it as well and it is switched back on here.
        transform.gameObject.SetActive( true );
        transform.localPosition = Vector3.zero;// localPositionを(0,0,0)に変更
    }
}
