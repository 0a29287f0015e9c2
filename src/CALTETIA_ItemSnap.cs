/*
 * Builds a scaled copy of a guessed item in front of this object's camera, photographs it into the
 * shared StateMgr.instance.guesstex and shows that texture on guessmat. Fit clones, tilts, scales,
 * moves, parents and tags the copy, then starts TakeSnapshot. TakeSnapshot waits for the copy to
 * be rendered, reads the screen rectangle from BoundsToScreenRect out of the camera's target
 * texture, and applies it. SetMaterial only reassigns the texture already held in StateMgr, so it
 * shows the most recent snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CALTETIA_ItemSnap : MonoBehaviour
{
    public Collider thebounds;
    public Material guessmat;
    public void SetMaterial()
    {
        guessmat.SetTexture("_MainTex", StateMgr.instance.guesstex);
    }
    public void Fit(GameObject item)
    {
        GameObject ghost = Instantiate(item, thebounds.transform.position, Quaternion.identity);
        // Items of type "3C" or "6B" are tilted 20 degrees about their own x axis before the
        // bounds are read, so the fitted size accounts for the tilted pose.
        if (item.GetComponent<CALTETIA_Element>().type == "3C" || item.GetComponent<CALTETIA_Element>().type == "6B")
        {
            ghost.transform.Rotate(Vector3.right, -20.0f, Space.Self);
        }
        Bounds ghost_bnd = ghost.GetComponent<Collider>().bounds;

        /// scale ghost to fit collider bounds ////
        float biggestbound = ghost_bnd.extents.x;
        // Keeps the largest of the three half-sizes; extents (1, 3, 2) give 3.
        if (biggestbound < ghost_bnd.extents.y)
        {
            biggestbound = ghost_bnd.extents.y;
        }
        if (biggestbound < ghost_bnd.extents.z)
        {
            biggestbound = ghost_bnd.extents.z;
        }
        // Makes the largest half-size equal to half the collider's x half-size; a collider x
        // extent of 4 and biggestbound 2 give scale (4 * 0.5) / 2 = 1.
        float scale = (thebounds.bounds.extents.x * 0.5f) / biggestbound;
        ghost.transform.localScale = new Vector3(ghost.transform.localScale.x * scale, ghost.transform.localScale.y * scale, ghost.transform.localScale.z * scale);


        /// move ghost to bounds ///
        Vector3 moveVector = thebounds.bounds.center - ghost_bnd.center;
        // The center offset comes from the bounds measured before scaling and is multiplied by
        // scale; an offset of (2, 0, 0) with scale 0.5 moves the copy 1 unit.
        ghost.transform.position = new Vector3(ghost.transform.position.x + (moveVector.x * scale), ghost.transform.position.y + (moveVector.y * scale), ghost.transform.position.z + (moveVector.z * scale));
        ghost.transform.parent = this.transform;
        // Xmasize_Reset destroys every object with this tag, so copies do not pile up between
        // games.
        ghost.tag = "guessprop2";
        StartCoroutine(TakeSnapshot(thebounds.bounds));
    }
    public IEnumerator TakeSnapshot(Bounds tbound)
    {
        // The one-second wait and the end-of-frame wait make the copy appear in a finished frame
        // before ReadPixels runs.
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForEndOfFrame();

        Camera cam = GetComponent<Camera>();
        // ReadPixels reads from RenderTexture.active, so the camera's target texture is made
        // active here and cleared at the end.
        RenderTexture.active = cam.targetTexture;

        Rect rectangle = BoundsToScreenRect(cam, tbound);
        if (StateMgr.instance.guesstex == null)
        {
            // The texture is created only when none exists, sized from the first snapshot's
            // rectangle, and is overwritten by later snapshots.
            StateMgr.instance.guesstex = new Texture2D((int)rectangle.width, (int)rectangle.height, TextureFormat.RGB24, false);
        }
        // Copies the rectangle to the texture's lower-left corner; Apply uploads the pixels before
        // the material uses them.
        StateMgr.instance.guesstex.ReadPixels(rectangle, 0, 0);
        StateMgr.instance.guesstex.Apply();
        yield return new WaitForEndOfFrame();
        guessmat.SetTexture("_MainTex", StateMgr.instance.guesstex);
        RenderTexture.active = null;
    }
    /// <summary>
    /// Projects the bounds' top-left and bottom-right corners at z 0 and insets the rectangle one
    /// pixel per side. With origin.y 500 and extent.y 300 on a 600-pixel-high camera, y is 600 -
    /// 500 + 1 = 101, or 301 on iOS, macOS and Android, and the height is 500 - 300 - 2 = 198.
    /// </summary>
    public Rect BoundsToScreenRect(Camera cam, Bounds bounds)
    {
        // Get mesh origin and farthest extent (this works best with simple convex meshes)
        Vector3 origin = cam.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0f));
        Vector3 extent = cam.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0f));
        // Create rect in screen space and return - does not account for camera perspective
        float screen_y = cam.pixelHeight - origin.y + 1.0f; // compensate for 1 pixel missing at top
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.Android)
        {
            screen_y = extent.y + 1.0f;
        }
        return new Rect(origin.x + 1.0f, screen_y, extent.x - origin.x - 2.0f, origin.y - extent.y - 2.0f);
    }
}
