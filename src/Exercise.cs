using System;
using System.Collections.Generic;

/// <summary>
/// One run of a test: numbers is the test's index (Test1 is 0), times the run count, duration the
/// seconds it lasts, help the code EndTestPanel writes and properties what the test counted.
/// </summary>
public class Exercise
{
    public int id = -1;
    public int idlocal;
    public int numbers;
    public int times = 1;
    public int duration = 30;
    public bool didit;
    public int help;
    public string properties = string.Empty;
    public string creation = string.Empty;
    public string changed = string.Empty;

    public Exercise()
    {
    }

    public Exercise(ExerciseData d)
    {
        id = Convert.ToInt32(d.Id);
        numbers = d.Numbers;
        times = d.Times;
        duration = d.Duration;
        didit = d.Didit;
        help = d.Help;
        properties = d.Properties ?? string.Empty;
        creation = d.Creation ?? string.Empty;
        changed = d.Changed ?? string.Empty;
    }

    public int insertDB(int csIdLocal)
    {
        return LocalDB.Execute("INSERT INTO exercise (id, casestudy, numbers, times, duration, didit, help, properties, creation, changed) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
            id, csIdLocal, numbers, times, duration, didit, help, properties, creation, changed);
    }

    public void updateDB()
    {
        LocalDB.Execute("UPDATE exercise SET id = @p0, numbers = @p1, times = @p2, duration = @p3, didit = @p4, help = @p5, properties = @p6, creation = @p7, changed = @p8 WHERE idlocal = @p9",
            id, numbers, times, duration, didit, help, properties, creation, changed, idlocal);
    }

    /// <summary>
    /// The last run of each test of the case study, as the session keeps them.
    /// </summary>
    public static List<Exercise> ReadDB(int csIdLocal)
    {
        List<Exercise> list = new List<Exercise>();
        foreach (object[] r in LocalDB.Query("SELECT idlocal, id, numbers, times, duration, didit, help, properties, creation, changed FROM exercise WHERE idlocal IN (SELECT MAX(idlocal) FROM exercise WHERE casestudy = @p0 GROUP BY numbers) ORDER BY idlocal", csIdLocal))
        {
            list.Add(new Exercise
            {
                idlocal = Convert.ToInt32(r[0]), id = Convert.ToInt32(r[1]), numbers = Convert.ToInt32(r[2]), times = Convert.ToInt32(r[3]),
                duration = Convert.ToInt32(r[4]), didit = Convert.ToInt32(r[5]) != 0, help = Convert.ToInt32(r[6]),
                properties = (string)r[7], creation = (string)r[8], changed = (string)r[9]
            });
        }
        return list;
    }

    /// <summary>
    /// The highest run count stored for that test of the case study, or -2 when there is none.
    /// </summary>
    public static int ReadEMaxTimes(int csIdLocal, int numbers)
    {
        object max = LocalDB.Query("SELECT MAX(times) FROM exercise WHERE casestudy = @p0 AND numbers = @p1", csIdLocal, numbers)[0][0];
        return max is DBNull ? -2 : Convert.ToInt32(max);
    }

    public static void removeAllDB()
    {
        LocalDB.Execute("DELETE FROM exercise");
    }
}
