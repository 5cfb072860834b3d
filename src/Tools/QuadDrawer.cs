/*
 * Builds one square in the XY plane, centred on the origin, with half-width size and facing +Z,
 * made of two triangles. LoadContent must run before Draw, because it creates the lit effect and
 * loads the texture that Draw uses. Draw then sets a wrapping sampler and renders the square with
 * the caller's view and projection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Tools
{
    //draws a simple 2D image in 3D space. Made to draw the ground.
    public class QuadDrawer
    {
        Texture2D texture;
        BasicEffect effect;
        VertexPositionNormalTexture[] vertices;
        int[] indices;

        GraphicsDevice graphics;



        public QuadDrawer(GraphicsDevice graphics, float size, float texScale)
        {
            this.graphics = graphics;
            vertices = new VertexPositionNormalTexture[4];
            indices = new int[6];

            // Texture U follows the Y axis and V runs opposite to X, so the image axes are swapped
            // relative to the positions.
            vertices[0].Position = new Vector3(-1, -1, 0);
            vertices[0].TextureCoordinate = new Vector2(0, 1);
            vertices[1].Position = new Vector3(1, -1, 0);
            vertices[1].TextureCoordinate = new Vector2(0, 0);
            vertices[2].Position = new Vector3(-1, 1, 0);
            vertices[2].TextureCoordinate = new Vector2(1, 1);
            vertices[3].Position = new Vector3(1, 1, 0);
            vertices[3].TextureCoordinate = new Vector2(1, 0);

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].Normal = Vector3.UnitZ;

                vertices[i].Position *= size;
                // Texture coordinates scale with size * texScale, so the texture repeats instead
                // of stretching. Size 10 at texScale 1 gives coordinates 0 to 10, which is ten
                // repeats across 20 units.
                vertices[i].TextureCoordinate *= size * texScale;
            }

            // Triangles (3,1,2) and (2,1,0) are clockwise when seen from +Z, so XNA's default
            // counterclockwise culling keeps the side the normals face.
            indices[5] = 0;
            indices[4] = 1;
            indices[3] = 2;
            indices[2] = 2;
            indices[1] = 1;
            indices[0] = 3;
        }


        public void LoadContent(ContentManager content, string texturename)
        {
            effect = new BasicEffect(graphics);
            effect.EnableDefaultLighting();
            effect.PreferPerPixelLighting = true;
            effect.SpecularColor = new Vector3(0.1f);
            effect.World = Matrix.Identity;

            texture = content.Load<Texture2D>(texturename);

            effect.Texture = texture;
            effect.TextureEnabled = true;


        }

        public void Draw(ref Matrix view, ref Matrix proj)
        {
            // LinearWrap makes coordinates above 1 repeat the texture instead of clamping at its
            // edge.
            graphics.SamplerStates[0] = SamplerState.LinearWrap;
            effect.View = view;
            effect.Projection = proj;
            

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>
                    (PrimitiveType.TriangleList, vertices, 0, 4, indices, 0, 2);
            }
        }
    }
}
