using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A case study: the assessed person with the favourite music, the interviews and the exercises.
/// It keeps its owner's email, so an upload can name the user also after a read from the database.
/// </summary>
public class CaseStudy
{
    public int id = -1;
    public int idlocal;
    public string user = string.Empty;
    public string creation = string.Empty;
    public string music = string.Empty;
    public Person person = new Person();
    public List<Interview> interviews = new List<Interview>();
    public List<Exercise> exercises = new List<Exercise>();

    private CaseStudy()
    {
    }

    public CaseStudy(User u)
    {
        user = u.email;
        creation = LocalDB.Now();
    }

    public CaseStudy(CaseStudyData d, string user)
    {
        this.user = user;
        id = Convert.ToInt32(d.Id);
        creation = d.Creation ?? string.Empty;
        music = d.Music ?? string.Empty;
        person = d.Person != null ? new Person(d.Person) : new Person();
        if (d.Interviews != null)
        {
            interviews = d.Interviews.ConvertAll(i => new Interview(i));
        }
        if (d.Exercises != null)
        {
            // The last run of each test (the highest times), as Exercise.ReadDB keeps it.
            exercises = d.Exercises.ConvertAll(e => new Exercise(e)).GroupBy(e => e.numbers).Select(g => g.OrderBy(e => e.times).Last()).ToList();
        }
    }

    public int insertDB()
    {
        return LocalDB.Execute("INSERT INTO casestudy (id, user, person, creation, music) VALUES (@p0, @p1, @p2, @p3, @p4)",
            id, user, person.idlocal, creation, music);
    }

    public void updateDB()
    {
        LocalDB.Execute("UPDATE casestudy SET id = @p0, user = @p1, person = @p2, creation = @p3, music = @p4 WHERE idlocal = @p5",
            id, user, person.idlocal, creation, music, idlocal);
    }

    /// <summary>
    /// Removes the case study with its person, its interviews and their people, and its exercises.
    /// </summary>
    public void removeDB()
    {
        LocalDB.Execute("DELETE FROM person WHERE idlocal = @p0 OR idlocal IN (SELECT person FROM interview WHERE casestudy = @p1)", person.idlocal, idlocal);
        LocalDB.Execute("DELETE FROM interview WHERE casestudy = @p0", idlocal);
        LocalDB.Execute("DELETE FROM exercise WHERE casestudy = @p0", idlocal);
        LocalDB.Execute("DELETE FROM casestudy WHERE idlocal = @p0", idlocal);
    }

    /// <summary>
    /// Every stored case study with its person; interviews and exercises are read apart.
    /// </summary>
    public static List<CaseStudy> ReadDB()
    {
        List<CaseStudy> list = new List<CaseStudy>();
        foreach (object[] r in LocalDB.Query("SELECT idlocal, id, user, person, creation, music FROM casestudy ORDER BY idlocal"))
        {
            list.Add(new CaseStudy
            {
                idlocal = Convert.ToInt32(r[0]), id = Convert.ToInt32(r[1]), user = (string)r[2],
                person = Person.ReadDB(Convert.ToInt32(r[3])), creation = (string)r[4], music = (string)r[5]
            });
        }
        return list;
    }

    public static void removeAllDB()
    {
        LocalDB.Execute("DELETE FROM casestudy");
    }
}
