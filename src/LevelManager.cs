/*
 * Runs a fixed number of rounds, each a countdown, a spawn restart, a ten-second wait and scoring,
 * which GameLoop awaits in order. ClearPlayers ranks teams by the distance from TargetBullsEye to
 * their closest rabbit in playergameobjects. It adds 3, 2 or 1 points, refreshes the scoreboard
 * and destroys every listed object. RoundEndPhase announces the team with the highest total, and
 * after the last round returns to the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public TMP_Text roundsText;
    public TMP_Text timerText;
    public TMP_Text ScoreBoard;
    public TMP_Text WhichPlayerWin;
    public Transform[] platforms;

    private bool isGameOver = false;

    private int totalRounds = 3;
    private int currentRound = 0;
    private float roundTime = 10f;
    private bool specialEvent = false;

    public GameObject TargetBullsEye;

    /// <summary>
    /// Points build up across rounds and nothing in this class resets them, so each round's winner
    /// is the team with the highest running total.
    /// </summary>
    public int team1point;
    public int team2point;
    public int team3point;
    public int team4point;
    public int team5point;

    /// <summary>
    /// Each holds the team's closest rabbit distance from the last ClearPlayers in which that team
    /// had a rabbit. A team with none keeps its old value.
    /// </summary>
    public float team1dis;
    public float team2dis;
    public float team3dis;
    public float team4dis;
    public float team5dis;

    float timer;
    public List<GameObject> playergameobjects;
    public List<CharacterSwitchButton> CSB;
    public List<CharacterControl> CCList;

    void Start()
    {
        // Replaces whatever list the Inspector held with an empty one, so only pieces added after
        // Start are scored and removed.
        playergameobjects = new List<GameObject>();
        WhichPlayerWin.gameObject.SetActive(false);
        StartCoroutine(GameLoop());
    }

    IEnumerator GameLoop()
    {
        while (currentRound < totalRounds)
        {
            yield return StartCoroutine(RoundStartPhase());
            yield return StartCoroutine(PlayerActionPhase());
            yield return StartCoroutine(RoundEndPhase());
            // Rounds count from 0, so with totalRounds 3 the loop runs for 0, 1 and 2 and the text
            // shows Round 1 / 3 to Round 3 / 3.
            currentRound++;
        }
    }

    IEnumerator RoundStartPhase()
    {
        Debug.Log("RoundStartPhase");
        timer = roundTime;

        WhichPlayerWin.gameObject.SetActive(false);

        roundsText.text = $"Round {currentRound + 1} / {totalRounds}";
        timerText.gameObject.SetActive(true);
        // RoundToInt shows 9.6 as 10. The loop ends on the first frame the timer is at or below 0.
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            timerText.text = $"Time: {Mathf.RoundToInt(timer)}";
            yield return null;
        }
        timerText.gameObject.SetActive(false);
    }

    IEnumerator PlayerActionPhase()
    {
        Debug.Log("PlayerActionPhase");
        // Pieces listed since the last clear are scored and removed before the buttons restart
        // spawning.
        ClearPlayers();

        foreach(CharacterSwitchButton go in CSB)
        {
            go.RestartSpawn();
        }

        yield return null;
    }

    IEnumerator SpecialEventPhase()
    {
        Debug.Log("SpecialEventPhase");
        if (currentRound == 1 || currentRound == 2)
        {
            specialEvent = true;
            yield return new WaitForSeconds(10);
            specialEvent = false;
        }
    }

    IEnumerator RoundEndPhase()
    {
        Debug.Log("RoundEndPhase");
        yield return new WaitForSeconds(10);
        // The pieces of this round are scored before its winner is named.
        ClearPlayers();
        // Ties go to the lowest team number because the checks run from team 1 up, e.g. 5, 7, 7,
        // 2, 0 gives Team 2. If all are 0, Team 1 wins.
        int maxPoints = Mathf.Max(team1point, team2point, team3point, team4point, team5point);
        int winningTeam = 0;

        if (maxPoints == team1point)
            winningTeam = 1;
        else if (maxPoints == team2point)
            winningTeam = 2;
        else if (maxPoints == team3point)
            winningTeam = 3;
        else if (maxPoints == team4point)
            winningTeam = 4;
        else if (maxPoints == team5point)
            winningTeam = 5;
        // 判斷是否為最後一局比賽
        if (currentRound < totalRounds - 1)
        {
            WhichPlayerWin.gameObject.SetActive(true);
            WhichPlayerWin.text = $"Round {currentRound + 1} winner is Team {winningTeam}";
            yield return new WaitForSeconds(2);
            WhichPlayerWin.gameObject.SetActive(false);
        }
        else
        {
            WhichPlayerWin.gameObject.SetActive(true);
            WhichPlayerWin.text = $"The final winner is Team {winningTeam}";
            yield return new WaitForSeconds(2);
            WhichPlayerWin.gameObject.SetActive(false);
            isGameOver = true;
            // Started, not awaited, so GameLoop ends while the five-second wait before loading
            // MenuScene continues.
            StartCoroutine(ReturnToMenu());
        }
    }
    void ClearPlayers()
    {
        // 1. 找到每個隊伍中距離靶心最近的兔子的距離
        Dictionary<int, float> minDistancesByTeam = new Dictionary<int, float>();

        foreach (GameObject o in playergameobjects)
        {
            // Only Char_Rabbit objects give distances. Other listed objects are destroyed below
            // but never scored.
            var rabbit = o.GetComponent<Char_Rabbit>();
            if (rabbit != null)
            {
                float distance = Vector3.Distance(rabbit.transform.position, TargetBullsEye.transform.position);

                int teamNumber = rabbit.team;
                // 检查团队是否已存在于字典中，如果不存在，添加并设置初始距离
                if (!minDistancesByTeam.ContainsKey(teamNumber))
                {
                    minDistancesByTeam.Add(teamNumber, distance);
                }
                else if (distance < minDistancesByTeam[teamNumber])
                {
                    // 如果当前距离小于字典中的距离，更新字典
                    minDistancesByTeam[teamNumber] = distance;
                }
            }
        }

        // 2. 给這些隊伍排名
        List<KeyValuePair<int, float>> sortedTeamDistances = new List<KeyValuePair<int, float>>(minDistancesByTeam);
        // Sorted ascending, so index 0 is the closest team. Minima {2: 1.5, 1: 4.0, 3: 2.2} sort
        // to teams 2, 3, 1, which earn 3, 2 and 1 points.
        sortedTeamDistances.Sort((x, y) => x.Value.CompareTo(y.Value));

        // 3. 添加分数并生成分数显示文本
        for (int i = 0; i < sortedTeamDistances.Count; i++)
        {
            int teamNumber = sortedTeamDistances[i].Key;
            float distance = sortedTeamDistances[i].Value;

            // 添加分数
            switch (teamNumber)
            {
                case 1:
                    team1point += GetPointsByRank(i);
                    team1dis = distance;
                    break;
                case 2:
                    team2point += GetPointsByRank(i);
                    team2dis = distance;
                    break;
                case 3:
                    team3point += GetPointsByRank(i);
                    team3dis = distance;
                    break;
                case 4:
                    team4point += GetPointsByRank(i);
                    team4dis = distance;
                    break;
                case 5:
                    team5point += GetPointsByRank(i);
                    team5dis = distance;
                    break;
            }
        }

        // 生成分数板文本
        ScoreBoard.text = $"         KM  Point\nTeam 1 {team1dis.ToString("F1")}  {team1point}\nTeam 2 {team2dis.ToString("F1")}  {team2point}\nTeam 3 {team3dis.ToString("F1")}  {team3point}\nTeam 4 {team4dis.ToString("F1")}  {team4point}\nTeam 5 {team5dis.ToString("F1")}  {team5point}";

        // 4. 刪除所有遊戲物件並清除列表
        foreach (GameObject go in playergameobjects)
        {
            Destroy(go);
        }
        // Destroy acts at the end of the frame, while the list is emptied at once, so the next
        // call starts with no entries.
        playergameobjects.Clear();
    }

    int GetPointsByRank(int rank)
    {
        // 这个函数根据排名返回对应的加分
        switch (rank)
        {
            case 0: return 3; // 最佳排名获得3分
            case 1: return 2; // 次佳排名获得2分
            case 2: return 1; // 第三名获得1分
            default: return 0; // 不在前三的队伍不获得分数
        }
    }

    IEnumerator ReturnToMenu()
    {
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("MenuScene");
    }
}
