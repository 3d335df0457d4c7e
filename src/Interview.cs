using System;
using System.Collections.Generic;

/// <summary>
/// An interview with a person around the assessed one; rol is the DropdownInfo index and answers
/// the form's answers as the web view returns them.
/// </summary>
public class Interview
{
    /// <summary>
    /// -1 unless it comes from an InterviewData or a database row.
    /// </summary>
    public int id = -1;
    public int idlocal;
    public int rol;
    public string answers = string.Empty;
    public string creation = string.Empty;
    public Person interviewed = new Person();

    /// <summary>
    /// Used only by ReadDB, which sets every field from the row.
    /// </summary>
    private Interview()
    {
    }

    public Interview(CaseStudy cs)
    {
        creation = LocalDB.Now();
    }

    public Interview(InterviewData d)
    {
        id = Convert.ToInt32(d.Id);
        rol = d.Rol;
        answers = d.Answers ?? string.Empty;
        creation = d.Creation ?? string.Empty;
        // A missing person becomes an empty Person, so interviewed is never null after this.
        interviewed = d.Interviewed != null ? new Person(d.Interviewed) : new Person();
    }

    public int insertDB(int csIdLocal)
    {
        // The person column stores interviewed.idlocal as it stands at the call.
        return LocalDB.Execute("INSERT INTO interview (id, casestudy, person, rol, answers, creation) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
            id, csIdLocal, interviewed.idlocal, rol, answers, creation);
    }

    public void updateDB()
    {
        LocalDB.Execute("UPDATE interview SET id = @p0, person = @p1, rol = @p2, answers = @p3, creation = @p4 WHERE idlocal = @p5",
            id, interviewed.idlocal, rol, answers, creation, idlocal);
    }

    public void removeDB()
    {
        // The interviewed person's row is deleted along with the interview.
        LocalDB.Execute("DELETE FROM person WHERE idlocal = @p0", interviewed.idlocal);
        LocalDB.Execute("DELETE FROM interview WHERE idlocal = @p0", idlocal);
    }

    public static List<Interview> ReadDB(int csIdLocal)
    {
        List<Interview> list = new List<Interview>();
        // Rows come in idlocal order, each with its person read separately.
        foreach (object[] r in LocalDB.Query("SELECT idlocal, id, person, rol, answers, creation FROM interview WHERE casestudy = @p0 ORDER BY idlocal", csIdLocal))
        {
            list.Add(new Interview
            {
                idlocal = Convert.ToInt32(r[0]), id = Convert.ToInt32(r[1]), interviewed = Person.ReadDB(Convert.ToInt32(r[2])),
                rol = Convert.ToInt32(r[3]), answers = (string)r[4], creation = (string)r[5]
            });
        }
        return list;
    }

    public static void removeAllDB()
    {
        // Only interview rows are deleted; person rows remain.
        LocalDB.Execute("DELETE FROM interview");
    }
}
