/*
 * Plays a pooled burst of particle effects for a block event and then returns itself to BMPool.
 * Each public entry first calls the private Reset, which places the object, restores unit scale,
 * stops every particle system and hides the special-effect and hammer objects; it then picks
 * materials or colours by index and starts the systems it needs. Most entries schedule Recycle
 * through Invoke after 1 to 2 seconds. colorMaterials and colors share the block colour index,
 * while pieceMaterials is read at fixed slots up to 23, so it needs at least 24 entries.
 */
using UnityEngine;

public class BlockCrash : BMRecycler
{
    public ParticleSystem piece1;
    public ParticleSystem piece2;
    public ParticleSystem piece3;
    public ParticleSystem powder1;
    public ParticleSystem powder2;
    public ParticleSystem circle1;
    public ParticleSystem circle2;

    public ParticleSystem changeColor;
    public ParticleSystem cloud;
    public ParticleSystem booster;
    public ParticleSystem boosterStar;
    public ParticleSystem hammerParticle;
    public ParticleSystem swipe;

    public SpecialEffect2 specialEffect;

    public GameObject hammer;

    //Block Color
    public Color[] colors;

    public Material[] colorMaterials;

    public Material[] circleMaterials;

    public Material[] pieceMaterials;

    public Material[] icingColorMaterials;

    /// <summary>
    /// Z defaults to -50, while the touch and swipe effects pass their own z plus 5 instead; scale
    /// is restored because PlayHammer tweens it up to 3.
    /// </summary>
    private void Reset(Vector3 position, float zPos = -50)
    {
        var pos = position;
        pos.z = zPos;
        transform.position = pos;
        transform.localScale = Vector3.one;

        piece1.Stop();
        piece2.Stop();
        piece3.Stop();
        powder1.Stop();
        powder2.Stop();
        circle1.Stop();
        circle2.Stop();
        changeColor.Stop();
        cloud.Stop();
        booster.Stop();
        boosterStar.Stop();
        hammerParticle.Stop();
        swipe.Stop();
        // Because this hides the special effect and the hammer, any entry that uses them must
        // activate them after calling Reset.
        specialEffect.gameObject.SetActive(false);
        hammer.gameObject.SetActive(false);
    }

    public void ShowEffectTouch(Vector3 position)
    {
        Reset(position, position.z + 5);

        circle1.startColor = Color.white;
        circle1.renderer.material = circleMaterials[0];
        circle1.Play();

        // Recycle is called by name, so renaming it breaks every Invoke in this class without a
        // compile error.
        this.Invoke("Recycle", 1);
    }

    public void ShowEffectSwipe(Vector3 position, JMF_DIRECTION dir)
    {
        Reset(position, position.z + 5);

        swipe.startColor = Color.white;

        // Only the four listed directions set a rotation; any other value keeps the rotation the
        // swipe system had from its last use, since Reset does not touch it.
        switch (dir)
        {
            case JMF_DIRECTION.RIGHT:
                swipe.transform.localRotation = Quaternion.Euler(0, 90, 0);
                break;
            case JMF_DIRECTION.LEFT:
                swipe.transform.localRotation = Quaternion.Euler(0, -90, 0);
                break;
            case JMF_DIRECTION.DOWN:
                swipe.transform.localRotation = Quaternion.Euler(90, 0, 0);
                break;
            case JMF_DIRECTION.UP:
                swipe.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                break;
        }

        swipe.Play();
        this.Invoke("Recycle", 1);
    }

    /// <summary>
    /// Pieces / 4개 조각으로 퍼지는 이펙트
    /// </summary>
    /// <param name="position"></param>
    /// <param name="index"></param>
    public void Play(Vector3 position, int index)
    {
        Reset(position);

        // index must be valid for both colorMaterials and colors; the circle always uses
        // circleMaterials[0] and takes the colour as its tint instead.
        piece1.renderer.material = colorMaterials[index];
        circle1.renderer.material = circleMaterials[0];
        powder1.startColor = colors[index];
        circle1.startColor = colors[index];

        powder1.Play();
        piece1.Play();
        circle1.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void PlayRainbow(Vector3 position, int index)
    {
        Reset(position);

        piece1.renderer.material = colorMaterials[index];
        booster.Stop();
        // The rainbow burst uses the second circle with circleMaterials[1] and a white tint, while
        // the powder still takes the block colour.
        circle2.renderer.material = circleMaterials[1];
        powder2.startColor = colors[index];
        circle2.startColor = Color.white;

        powder2.Play();
        piece1.Play();
        circle2.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void PlayBiscuit(Vector3 position, int index)
    {
        Reset(position);

        // Index 0 picks slots 2 and 3 ((0+1)*2 and one more), and -1 would pick 0 and 1; any index
        // of 1 or more falls to slots 0 and 3.
        if (index < 1)
        {
            piece2.renderer.material = pieceMaterials[(index + 1) * 2];
            piece3.renderer.material = pieceMaterials[(index + 1) * 2 + 1];
        }
        else
        {
            piece2.renderer.material = pieceMaterials[0];
            piece3.renderer.material = pieceMaterials[3];
        }

        piece2.Play();
        piece3.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectColorIcing(Vector3 position, int index)
    {
        Reset(position);

        piece2.renderer.material = icingColorMaterials[index];
        circle1.renderer.material = circleMaterials[0];
        powder1.startColor = colors[index];
        circle1.startColor = colors[index];

        powder1.Play();
        piece2.Play();
        circle1.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectPancake(Vector3 position)
    {
        Reset(position);

        piece2.renderer.material = pieceMaterials[4];
        piece3.renderer.material = pieceMaterials[5];

        piece2.Play();
        piece3.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectChangeColor(Vector3 position)
    {
        Reset(position);

        changeColor.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectSpiralSnow(Vector3 position)
    {
        Reset(position);

        piece2.renderer.material = pieceMaterials[19];
        piece3.renderer.material = pieceMaterials[20];

        piece2.Play();
        piece3.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectEgg(Vector3 position, int duration)
    {
        Reset(position);

        // A duration of 0 shows a single piece layer from slot 16; any other value shows two
        // layers from slots 17 and 18.
        if (duration == 0)
        {
            piece2.renderer.material = pieceMaterials[16];
            piece2.Play();
        }
        else
        {
            piece2.renderer.material = pieceMaterials[17];
            piece3.renderer.material = pieceMaterials[18];
            piece2.Play();
            piece3.Play();
        }

        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectCage(Vector3 position)
    {
        Reset(position);

        piece2.renderer.material = pieceMaterials[21];
        piece3.renderer.material = pieceMaterials[22];

        piece2.Play();
        piece3.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectCloud(Vector3 position)
    {
        Reset(position);

        cloud.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectTimeBomb(Vector3 position, int index)
    {
        Reset(position);

        // Mixes the coloured piece from colorMaterials[index] with the fixed slot 14 piece, which
        // ShowEffectCollect05 also uses.
        piece1.renderer.material = colorMaterials[index];
        piece2.renderer.material = pieceMaterials[14];
        circle1.startColor = colors[index];

        piece1.Play();
        piece2.Play();
        circle1.Play();
        this.Invoke("Recycle", 1.5f);
    }

    public void ShowEffectCollect01(Vector3 position)
    {
        Reset(position);

		piece2.renderer.material = pieceMaterials[6];
		piece3.renderer.material = pieceMaterials[7];

        piece2.Play();
        piece3.Play();
        this.Invoke("Recycle", 1.5f);
    }

	public void ShowEffectCollect02(Vector3 position)
	{
		Reset(position);

		piece2.renderer.material = pieceMaterials[8];
		piece3.renderer.material = pieceMaterials[9];

		piece2.Play();
		piece3.Play();
		this.Invoke("Recycle", 1.5f);
	}

	public void ShowEffectCollect03(Vector3 position)
	{
		Reset(position);

		piece2.renderer.material = pieceMaterials[10];
		piece3.renderer.material = pieceMaterials[11];

		piece2.Play();
		piece3.Play();
		this.Invoke("Recycle", 1.5f);
	}

	public void ShowEffectCollect04(Vector3 position)
	{
		Reset(position);

		piece2.renderer.material = pieceMaterials[12];
		piece3.renderer.material = pieceMaterials[13];

		piece2.Play();
		piece3.Play();
		this.Invoke("Recycle", 1.5f);
	}

	public void ShowEffectCollect05(Vector3 position)
	{
		Reset(position);

		piece2.renderer.material = pieceMaterials[14];
		piece3.renderer.material = pieceMaterials[15];

		piece2.Play();
		piece3.Play();
		this.Invoke("Recycle", 1.5f);
	}

    public void ShowEffectIcecreamCake(Vector3 position)
    {
        Reset(position);

        // Reuses slot 7 from ShowEffectCollect01 and slot 12 from ShowEffectCollect04.
        piece2.renderer.material = pieceMaterials[7];
        piece3.renderer.material = pieceMaterials[12];

        piece2.Play();
        piece3.Play();
        this.Invoke("Recycle", 1.5f);
    }


    /// <summary>
    /// SnowMan / 눈사람 모양 이펙트
    /// </summary>
    /// <param name="position"></param>
    public void ShowEffectSnowMan(Vector3 position)
    {
        Reset(position);
        // The only entry that puts a pieceMaterials slot on piece1; elsewhere piece1 takes
        // colorMaterials.
        piece1.renderer.material = pieceMaterials[23];
        piece1.Play();
        this.Invoke("Recycle", 1.5f);
    }

    /// <summary>
    /// Special Combination / 가로 세로 X 이런 모양으로 터지는 이펙트
    /// </summary>
    /// <param name="position"></param>
    public void ShowEffectHorizontal(Vector3 position, int index)
    {
        Reset(position);
        // Activated after Reset, which has just hidden it; swapping these two steps would leave
        // the effect invisible.
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectHorizontal(index);
        // The special-effect entries recycle after 1.0 s, the particle bursts above after 1.5 s.
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectVertical(Vector3 position, int index)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectVertical(index);
        this.Invoke("Recycle", 1.0f);
    }

    public void PlayHoneyLine(Vector3 position, int blockCount, bool isHorizontal, float duration = 0.5f)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        // The length passed is 64 per block, so a 3-block line gives 192.
        specialEffect.PlayHoneyLine(64 * blockCount, isHorizontal, duration);
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectX(Vector3 position, int index)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectX(index);
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectCrossLineX(Vector3 position, int index)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectCrossLineX(index);
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectBomb(Vector3 position)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectBomb();
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectLineBomb(Vector3 position, int index)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectLineBomb(index);
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectRainbowBomb(Vector3 position)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectRainbowBomb();
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectRainbowX(Vector3 position)
    {
        Reset(position);
        specialEffect.gameObject.SetActive(true);

        specialEffect.ShowEffectRainbowX();
        this.Invoke("Recycle", 1.0f);
    }

    public void ShowEffectShovel(Vector3 position)
    {
        Reset(position);

        booster.Play();
        boosterStar.Play();
    }

    #region Hammer
    public void PlayHammer(Vector3 fromPos, Vector3 toPos)
    {
        Reset(fromPos);
        // The end point is forced to z -50, the depth Reset uses by default, and the hammer first
        // travels to a point 2 units above it.
        toPos.z = -50;

        var endPos = toPos;
        endPos.y += 2;

        hammer.transform.localRotation = Quaternion.Euler(0, 0, 0);
        hammer.SetActive(true);

        // When the sequence finishes, the sound plays, the hammer hides and the impact particles
        // start.
        var seq = new Holoville.HOTween.Sequence(
            new Holoville.HOTween.SequenceParms()
            .OnComplete(() =>
                        {
                                BMSoundHelper.Play("combo1");

                            hammer.SetActive(false);
                            powder2.Play();
                            hammerParticle.Play();
                        }));

        // From 0 to 0.8 s the whole object moves to the point 2 units above the target while
        // growing to 3x; at 1 s a 0.1 s strike drops it onto the target, shrinks it back to 1x and
        // turns the hammer 30 degrees about z relative to the zero rotation set above.
        seq.Insert(0, Holoville.HOTween.HOTween.To(transform, 0.8f, new Holoville.HOTween.TweenParms().Prop("position", endPos)));
        seq.Insert(0, Holoville.HOTween.HOTween.To(transform, 0.8f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * 3)));
        seq.Insert(1, Holoville.HOTween.HOTween.To(transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("position", toPos)));
        seq.Insert(1, Holoville.HOTween.HOTween.To(transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one)));
        seq.Insert(1, Holoville.HOTween.HOTween.To(hammer.transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0, 0, 30), true)));

        seq.Play();
        // The sequence ends near 1.1 s, so recycling at 2 s leaves about 0.9 s for the impact
        // particles.
        this.Invoke("Recycle", 2.0f);
    }
    
    #endregion

    public void Recycle()
    {
        // Hands the whole game object back to BMPool; this is the method every Invoke("Recycle")
        // above reaches.
        BMPool.Abandon(this.gameObject);
    }
}
